/*
 * Builds the service's host: it creates a SimpleHost tied to the given lifetime, then fills its
 * modifiable container with shell components from the shared, data access and client core
 * factories before handing the host back.
 */
using JetBrains.dotCover.ClientCore.SimpleContainer;
using JetBrains.dotCover.DataAccess.SimpleContainer;
using JetBrains.dotCover.Shared.DotCoverHost;
using JetBrains.dotCover.Shared.SimpleContainer;
using JetBrains.Lifetimes;

namespace JetBrains.dotCover.UnityService
{
  internal static class DotCoverHostFactory
  {
    public static IDotCoverHost CreateSimpleHost(Lifetime lifetime)
    {
      var host = new SimpleHost(lifetime);
      var container = host.GetModifiableContainer();

      // All components are registered before the host is returned, so callers can resolve services
      // from its container at once.
      SharedComponentsFactory.AddShellComponents(container);
      DataAccessComponentsFactory.AddShellComponents(container);
      ClientCoreComponentsFactory.AddShellComponents(container);

      return host;
    }
  }
}
