using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
  public static class MethodResolutionUtil
  {
    /// <summary>
    /// The property a virtual property resolves to on the runtime type: the most derived one of
    /// that name with a getter, from the type up to the property's own declaring type.
    /// </summary>
    [NotNull]
    public static IMetadataPropertyLite LookupVirtualPropertyLite([NotNull] IMetadataPropertyLite property, [NotNull] IMetadataTypeLite runtimeType)
    {
      for (var type = runtimeType; type != null && !type.Equals(property.DeclaringType); type = type.GetBaseType())
        if (type.GetProperties().FirstOrDefault(x => x.Name == property.Name && x.Getter is { IsVirtual: true }) is { } overriding)
          return overriding;
      return property;
    }
  }
}
