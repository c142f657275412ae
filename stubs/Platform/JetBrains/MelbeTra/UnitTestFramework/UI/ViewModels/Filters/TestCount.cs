// Stand-in for the vendor platform's TestCount: how many tests a filter shows, and how many it holds.

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  public readonly struct TestCount
  {
    public TestCount(int visible, int total)
    {
      Visible = visible;
      Total = total;
    }

    public int Visible { get; }
    public int Total { get; }
  }
}
