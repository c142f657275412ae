// Stand-in for the vendor platform's UnitTestElementPersistentId: what names a test element across
// the IDE's runs (here its natural id).

namespace JetBrains.MelbeTra.UnitTestFramework.Elements
{
  public sealed class UnitTestElementPersistentId
  {
    public UnitTestElementPersistentId(UnitTestElementNaturalId naturalId) => NaturalId = naturalId;

    public UnitTestElementNaturalId NaturalId { get; }

    public override bool Equals(object obj) => obj is UnitTestElementPersistentId other && Equals(NaturalId, other.NaturalId);
    public override int GetHashCode() => NaturalId.GetHashCode();
    public override string ToString() => NaturalId.ToString();
  }
}
