// Stand-in for the vendor platform's IContainerComposing: tells when a component container has
// created its components. The stand-in container creates them all when it composes.
using System.Threading.Tasks;

namespace JetBrains.Application.Components
{
  public interface IContainerComposing
  {
    Task WhenContainerSyncComposed();
    Task WhenContainerAsyncComposed();
  }
}
