// Stand-in for the vendor platform's IAsyncComposeManager: composes the components that the
// container creates asynchronously (the stand-in container creates every component at composition).
namespace JetBrains.Application.Components
{
  public interface IAsyncComposeManager
  {
  }
}
