// Stand-in for the vendor platform's ILReaderMetadataProvider: the process-wide cache of the
// assembly metadata it has read.
using System.Collections.Concurrent;

namespace JetBrains.Metadata.Access.ILReader
{
  public sealed class ILReaderMetadataProvider
  {
    public static readonly ILReaderMetadataProvider Instance = new ILReaderMetadataProvider();
    private readonly ConcurrentDictionary<string, object> myCache = new ConcurrentDictionary<string, object>();

    public void ClearCaches() => myCache.Clear();
  }
}
