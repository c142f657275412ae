// Stand-in for the vendor platform's Identities: a client numbers its dynamic entities with odd
// numbers and a server with even ones.
using System.Threading;

namespace JetBrains.Rd.Impl
{
  public class Identities : IIdentities
  {
    private long myCounter;

    public Identities(IdKind kind)
    {
      Kind = kind;
      myCounter = kind == IdKind.Client ? 1 : 2;
    }

    public IdKind Kind { get; }

    public RdId Next(RdId parent) => parent.Mix(Interlocked.Add(ref myCounter, 2) - 2);
    public RdId Mix(RdId rdId, string tail) => rdId.Mix(tail);
    public RdId Mix(RdId rdId, long tail) => rdId.Mix(tail);
  }
}
