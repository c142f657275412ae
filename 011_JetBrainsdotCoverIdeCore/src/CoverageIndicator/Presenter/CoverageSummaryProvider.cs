using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.dotCover.ClientCore.Workspaces.Model.Interface;
using JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter.Interface;
using JetBrains.dotCover.Shared.LightContainer;
using JetBrains.dotCover.Workspace.Contract.DocumentsMarkup;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Presenter
{
  /// <summary>
  /// While Enable is true, summarizes the snapshots of the solution's coverage workspace: their
  /// covered and total statements, counted again each time the snapshots change; null while the
  /// workspace has no snapshots.
  /// </summary>
  [SolutionComponent]
  public class CoverageSummaryProvider : IHideImplementation<DefaultCoverageSummaryProvider>, ICoverageSummaryProvider
  {
    public CoverageSummaryProvider(Lifetime lifetime, [NotNull] ISolutionCoverageWorkspaceController workspaceController)
    {
      workspaceController.NotNull(nameof(workspaceController));

      Enable = new Property<bool>("CoverageSummaryProvider.Enable");
      CoverageSummary = new Property<CoverageSummary>("CoverageSummaryProvider.CoverageSummary", null);

      Enable.ForEachValue(lifetime, (enableLifetime, enable) =>
      {
        if (!enable)
        {
          CoverageSummary.SetValue(null);
          return;
        }

        // Follows a workspace that exists already and any workspace bound later.
        void Follow(IWorkspace workspace) =>
          workspace.SnapshotContainer.ForEachValue(Lifetime.Intersect(enableLifetime, workspace.Lifetime),
            (_, snapshots) => CoverageSummary.SetValue(Summarize(snapshots)));

        workspaceController.TryExecuteWithWorkspace(Follow);
        workspaceController.BoundToWorkspace.Advise(enableLifetime, Follow);
      });
    }

    public IProperty<bool> Enable { get; }
    public IProperty<CoverageSummary> CoverageSummary { get; }

    /// <summary>
    /// The statements of all documents in the snapshots, counted as a document's summary counts
    /// its own.
    /// </summary>
    private static CoverageSummary Summarize([CanBeNull] LightContainer snapshotContainer)
    {
      var snapshots = snapshotContainer?.GetComponent<IReadOnlyList<FileSystemPath>>();
      if (snapshots == null) return null;

      var statements = SnapshotStatements.GetStatements(snapshots, null);
      return new CoverageSummary(statements.Count(statement => statement.IsCovered), statements.Count);
    }
  }
}
