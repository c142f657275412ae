// Stand-in for the vendor platform's PatchEngineDocumentSynchronizerBase: the base of the
// synchronizers of documents that the patch engine keeps in step with the IDE's copy.
namespace JetBrains.RdBackend.Common.Features.PatchSynchronizationEngine
{
  public abstract class PatchEngineDocumentSynchronizerBase
  {
  }
}
