// Stand-in for the vendor platform's LocalCodeWithMeClientManager: the clients (users of a shared
// IDE session) that work with this backend, which the product's manager keeps up to date.
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;

namespace JetBrains.Application.CodeWithMe
{
  public abstract class LocalCodeWithMeClientManager
  {
    protected LocalCodeWithMeClientManager(Lifetime lifetime)
    {
    }

    public IViewableSet<ClientId> Clients { get; } = new ViewableSet<ClientId>();
  }
}
