// Stand-in for the vendor platform's issue of a unit-test element that cannot run, with its details.
namespace JetBrains.MelbeTra.UnitTestFramework.Exploration.Artifacts
{
  public class UnitTestElementIssue
  {
    public UnitTestElementIssue(object details)
    {
      Details = details;
    }

    public object Details { get; }
  }
}
