using JetBrains.Annotations;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
  /// <summary>A reference to a member of a type (a field, a property), which knows that member's metadata.</summary>
  public interface IMetadataEntityValueReference
  {
    [CanBeNull] IMetadataEntityLite Entity { get; }
  }
}
