// Stand-in for the vendor platform's DocumentVersionHolder: the version of a document, counted up by
// each change.
using System.Threading;

namespace JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine
{
  public sealed class DocumentVersionHolder
  {
    public const long InitialDocumentVersion = 0;
    private long myVersion = InitialDocumentVersion;

    public long Version => Interlocked.Read(ref myVersion);
    public long Increment() => Interlocked.Increment(ref myVersion);
  }
}
