using JetBrains.Annotations;
using Mono.Debugger.Soft;

namespace Mono.Debugging.Soft.MetadataLite.SoftMetadataLite
{
  /// <summary>
  /// The metadata-lite view of the virtual machine's mirrors, which the core library's formatting,
  /// type universe and evaluation work on. Each call makes a new view; views of one mirror are equal.
  /// </summary>
  public static class MirrorsToLite
  {
    [ContractAnnotation("null => null; notnull => notnull")]
    public static IMetadataTypeLite ToLite([CanBeNull] this TypeMirror type) => type == null ? null : new SoftMetadataTypeLite(type);

    [ContractAnnotation("null => null; notnull => notnull")]
    public static IMetadataMethodLite ToLite([CanBeNull] this MethodMirror method) => method == null ? null : new SoftMetadataMethodLite(method);

    [ContractAnnotation("null => null; notnull => notnull")]
    public static IMetadataFieldLite ToLite([CanBeNull] this FieldInfoMirror field) => field == null ? null : new SoftMetadataFieldLite(field);

    [ContractAnnotation("null => null; notnull => notnull")]
    public static IMetadataPropertyLite ToLite([CanBeNull] this PropertyInfoMirror property) => property == null ? null : new SoftMetadataPropertyLite(property);

    [ContractAnnotation("null => null; notnull => notnull")]
    public static IMetadataAssemblyLite ToLite([CanBeNull] this AssemblyMirror assembly) => assembly == null ? null : new SoftMetadataAssemblyLite(assembly);
  }
}
