// Stand-in for the vendor platform's DefaultDaemon: counts the invalidations of the analysis and
// tells of them.
using JetBrains.Collections.Viewable;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.MelbeTra.Daemon
{
  public abstract class DefaultDaemon : IDaemon
  {
    public ISignal<string> Invalidated { get; } = new Signal<string>();

    public virtual void Invalidate(string reason) => Invalidated.Fire(reason);

    public virtual void Invalidate(string reason, JetBrains.DocumentModel.IDocument document) => Invalidate(reason);
  }
}
