/*
 * Adds two dotTrace snapshot actions to Rider. The first sits in the recent-snapshot list's
 * context menu, right after the open-snapshot entry, and passes one selected snapshot to the
 * dotTrace viewer for AI analysis. The second shows a file dialog for picking a snapshot file. In
 * both, Update looks up a dotTrace component in the data context to decide whether the action is
 * enabled, and Execute fetches that component again to do the work.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Common.SnapshotManagement;
using JetBrains.Common.SnapshotManagement.Actions;
using JetBrains.DotTrace.Api.Viewer;
using JetBrains.DotTrace.DataStructures;
using JetBrains.DotTrace.DataStructures.Resources;
using JetBrains.DotTrace.Features.ShellComponents.Local;
using JetBrains.DotTrace.Ide.Rider.Resources;
using JetBrains.Util;

#nullable enable

namespace JetBrains.DotTrace.Ide.Rider.Actions
{
  [ActionAttribute(
    typeof(Strings),
    nameof(Strings.AnalyzeWithAiActionText),
    Icon = typeof(CommonThemedIcons.AIOptions16)
  )]
  public class AnalyzeSnapshotWithAiAction : RecentSnapshotActionBase, IInsertAfter<RiderSnapshotListContextMenu, RiderOpenSnapshotFromList>
  {
    protected override bool Update(IDataContext context, ActionPresentation presentation, IReadOnlyList<IRecentSnapshot> artefacts)
    {
      // Any selection other than exactly one snapshot yields null here and disables the action.
      var snapshot = artefacts.IsSingle() ? artefacts.First() : null;
      if (snapshot == null || !snapshot.IndexFileExists())
        return false;

      // A missing viewer component, or a viewer that reports AI analysis as unavailable, also
      // disables the action.
      var viewerApi = context.TryGetDotTraceComponent<IDotTraceViewerApi>();
      return viewerApi != null && viewerApi.IsAiSnapshotAnalysisAvailable;
    }

    protected override void Execute(IDataContext context, IReadOnlyList<IRecentSnapshot> artefacts)
    {
      // This uses the non-Try lookup and First because Update has already required a single
      // snapshot and a present viewer.
      var viewerApi = context.GetDotTraceComponent<IDotTraceViewerApi>();
      viewerApi.AnalyzeSnapshotWithAi(artefacts.First().IndexFilePath.Value);
    }
  }

  public class RiderOpenSnapshotForAiFromDialog : IExecutableAction
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      return context.TryGetDotTraceComponent<PersistentPathDialogs>() != null;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      // The filter offers .dtp, .dtt, the .tmp view-document extension and .nettrace under one
      // description.
      var filePath = context.GetDotTraceComponent<PersistentPathDialogs>().OpenFileDialog(
        UIResources.OpenSnapshotDialog_Title,
        ChooseFileType.Add(new[] { ".dtp", ".dtt", TmpViewDocumentExtension, ".nettrace" }, UIResources.OpenSnapshotDialog_SupportedFilesDescription)
      );

      // A cancelled dialog gives an empty path, and the method returns without further work.
      if (filePath.IsNullOrEmpty())
        return;
    }

    private const string TmpViewDocumentExtension = ".tmp";
  }
}
