// Stand-in for the vendor platform's UnitTestStatusTuple: a node's own status and the statuses its children give it.

namespace JetBrains.MelbeTra.UnitTestFramework.Execution
{
  public readonly struct UnitTestStatusTuple
  {
    public UnitTestStatusTuple(UnitTestStatus own, UnitTestStatus propagated)
    {
      Own = own;
      Propagated = propagated;
    }

    public UnitTestStatus Own { get; }
    public UnitTestStatus Propagated { get; }
    public UnitTestStatus Merged => Own | Propagated;

    public bool Has(UnitTestStatus flags) => Merged.Has(flags);
  }
}
