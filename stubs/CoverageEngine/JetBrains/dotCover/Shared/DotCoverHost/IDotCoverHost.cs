// Stand-in for the coverage core's host: the container of its components and the message loop of
// the thread that created it.
using JetBrains.Application.Components;

namespace JetBrains.dotCover.Shared.DotCoverHost
{
  public interface IDotCoverHost
  {
    ComponentContainer GetContainer();
    /// <summary>Ends RunMessageLoop once the work queued before this call has run.</summary>
    void RequestShutdown();
    /// <summary>Runs the work queued to the host's thread until RequestShutdown.</summary>
    void RunMessageLoop();
  }
}
