using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API
{
  /// <summary>
  /// A custom attribute on a debuggee entity; typeof arguments come as <see cref="IMetadataTypeLite"/>.
  /// </summary>
  public interface IMetadataCustomAttributeLite
  {
    [NotNull] string TypeFullName { get; }

    [CanBeNull] IMetadataMethodLite UsedConstructor { get; }

    [NotNull] MetadataAttributeValueLite[] ConstructorArguments { get; }

    [NotNull] MetadataAttributeNamedArgumentLite[] NamedArguments { get; }
  }
}
