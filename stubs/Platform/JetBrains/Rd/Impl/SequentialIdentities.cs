// Stand-in for the vendor platform's SequentialIdentities: identities numbered in sequence.
namespace JetBrains.Rd.Impl
{
  public class SequentialIdentities : Identities
  {
    public SequentialIdentities(IdKind kind) : base(kind) { }
  }
}
