// Stand-in for the vendor platform's IRdBindable: an entity that gets an id and is bound to a
// parent on a protocol for a lifetime.
using JetBrains.Lifetimes;

namespace JetBrains.Rd.Base
{
  public interface IRdBindable : IRdDynamic, IPrintable
  {
    RdId RdId { get; set; }
    void Identify(IIdentities identities, RdId id);
    void Bind(Lifetime lifetime, IRdDynamic parent, string name);
  }
}
