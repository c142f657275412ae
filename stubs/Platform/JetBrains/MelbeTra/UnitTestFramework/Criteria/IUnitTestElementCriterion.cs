// Stand-in for the vendor platform's IUnitTestElementCriterion: which tests a session or a run takes, such as those of a project's file or folder.
using JetBrains.MelbeTra.UnitTestFramework.Elements;

namespace JetBrains.MelbeTra.UnitTestFramework.Criteria
{
  public interface IUnitTestElementCriterion
  {
    bool Matches(IUnitTestElement element);

    /// <summary>The same tests, fixed now (a criterion over changing state gives its present elements).</summary>
    IUnitTestElementCriterion CreateSnapshot() => this;
  }
}
