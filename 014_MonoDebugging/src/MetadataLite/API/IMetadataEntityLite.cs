using JetBrains.Annotations;

namespace Mono.Debugging.MetadataLite.API
{
  /// <summary>
  /// Anything of the debuggee's metadata that has a name: a type, a member or a parameter.
  /// </summary>
  public interface IMetadataEntityLite
  {
    [NotNull] string Name { get; }
  }
}
