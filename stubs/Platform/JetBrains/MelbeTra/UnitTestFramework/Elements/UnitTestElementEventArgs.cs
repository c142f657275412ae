// Stand-in for the vendor platform's UnitTestElementEventArgs: a test element and what changed in it.
namespace JetBrains.MelbeTra.UnitTestFramework.Elements
{
  public sealed class UnitTestElementEventArgs
  {
    public UnitTestElementEventArgs(IUnitTestElement element, UnitTestElementChanges changes)
    {
      Element = element;
      Changes = changes;
    }

    public IUnitTestElement Element { get; }
    public UnitTestElementChanges Changes { get; }
  }
}
