// Stand-in for the vendor platform's IUnitTestElementCriterion: which tests a session or a run
// takes, such as those of a project's file or folder.
namespace JetBrains.MelbeTra.UnitTestFramework.Criteria
{
  public interface IUnitTestElementCriterion
  {
  }
}
