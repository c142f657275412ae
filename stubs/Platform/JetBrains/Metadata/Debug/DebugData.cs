// Stand-in for the vendor platform's DebugData: the methods that a module's debug data describes.
using System.Collections.Generic;
using JetBrains.Metadata.Access;

namespace JetBrains.Metadata.Debug
{
  public sealed class DebugData
  {
    private readonly HashSet<MetadataToken> myMethods;

    public DebugData(IEnumerable<MetadataToken> methods) => myMethods = new HashSet<MetadataToken>(methods);

    /// <summary>The method's token where the data describes it, else null.</summary>
    public MetadataToken? TryGetMethod(MetadataToken method) => myMethods.Contains(method) ? method : null;
  }
}
