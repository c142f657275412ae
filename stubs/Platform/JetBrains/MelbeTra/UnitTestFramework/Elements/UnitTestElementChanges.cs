// Stand-in for the vendor platform's UnitTestElementChanges: what changed in a test element.
namespace JetBrains.MelbeTra.UnitTestFramework.Elements
{
  [System.Flags]
  public enum UnitTestElementChanges
  {
    None = 0,
    Parent = 1,
    Children = 2,
    AllDescendants = 4
  }
}
