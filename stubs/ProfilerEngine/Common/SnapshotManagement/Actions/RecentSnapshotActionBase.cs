// Stand-in for the profilers' common actions over the list of recent snapshots: an action is offered
// and run on the snapshots selected in the list, which the data context holds.
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Common.Util.Snapshot.Recent;

namespace JetBrains.Common.SnapshotManagement.Actions
{
  public abstract class RecentSnapshotActionBase : IExecutableAction
  {
    /// <summary>The snapshots selected in the list of recent snapshots.</summary>
    public static readonly DataConstant<IReadOnlyList<IRecentSnapshot>> SELECTED_SNAPSHOTS =
      new DataConstant<IReadOnlyList<IRecentSnapshot>>("SELECTED_RECENT_SNAPSHOTS");

    protected abstract bool Update(IDataContext context, ActionPresentation presentation, IReadOnlyList<IRecentSnapshot> artefacts);

    protected abstract void Execute(IDataContext context, IReadOnlyList<IRecentSnapshot> artefacts);

    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate) =>
      context.GetData(SELECTED_SNAPSHOTS) is { } artefacts && Update(context, presentation, artefacts);

    public void Execute(IDataContext context, DelegateExecute nextExecute) => Execute(context, context.GetData(SELECTED_SNAPSHOTS));
  }
}
