// Stand-in for the vendor platform's BulbItems: the actions at the caret that the code model offers
// (a host; the code model is not here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Intentions.Bulbs
{
  [SolutionComponent]
  public class BulbItems
  {
  }
}
