// Stand-in for the vendor platform's BulbItems: the actions at the caret that the code model offers
// (a host; the code model is not here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Intentions.Bulbs
{
  [SolutionComponent]
  public class BulbItems
  {
    /// <summary>The stage of collecting the items at the caret (the code model that collects them is not here).</summary>
    public JetBrains.DataFlow.IProperty<BulbItemsState> BulbItemsState { get; } =
      new JetBrains.DataFlow.Property<BulbItemsState>("BulbItems.BulbItemsState", Bulbs.BulbItemsState.Empty);
  }
}
