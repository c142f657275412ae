// Stand-in for the coverage core's simple host: a component container that lives as long as the
// given lifetime, and the message loop of the thread that created the host.
using JetBrains.Application.Components;
using JetBrains.Lifetimes;
using JetBrains.Threading;

namespace JetBrains.dotCover.Shared.DotCoverHost
{
  public class SimpleHost : IDotCoverHost
  {
    private readonly ComponentContainer myContainer;
    private readonly JetDispatcher myDispatcher = JetDispatcher.CurrentDispatcher;
    private bool myComposed;

    public SimpleHost(Lifetime lifetime)
    {
      myContainer = new ComponentContainer(lifetime, "dotCover");
      myContainer.Register(this);
    }

    /// <summary>The container to register components in, before the first GetContainer.</summary>
    public ComponentContainer GetModifiableContainer() => myContainer;

    public ComponentContainer GetContainer()
    {
      if (!myComposed)
      {
        myComposed = true;
        myContainer.Compose();
      }
      return myContainer;
    }

    public void RequestShutdown() => myDispatcher.BeginInvokeShutdown();

    public void RunMessageLoop() => JetDispatcher.Run();
  }
}
