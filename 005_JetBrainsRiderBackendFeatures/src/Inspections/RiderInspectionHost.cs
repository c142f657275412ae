/*
 * Answers the protocol's request for runnable inspections and opens the inspection scope dialog.
 * The constructor installs a handler that builds one entry per visible severity configuration,
 * recording each inspection id in myOrderedInspections in the same order.
 * ShowInspectionScopeDialog turns a client-sent index back into an id through that list, so the
 * handler must have run before it.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.Issues;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.RunInspection;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Features.Inspections.Bookmarks.NumberedBookmarks;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Inspections;
using JetBrains.TextControl.CodeWithMe;
using JetBrains.TextControl.TextControlsManagement;
using JetBrains.Util.Special;

namespace JetBrains.Rider.Backend.Features.Inspections
{
  [SolutionComponent]
  public class RiderInspectionHost
  {
    private readonly HighlightingSettingsManager myManager;
    private readonly TextControlManager myTextControlManager;
    /// <summary>
    /// Filled in step with the returned entries, so a list position sent back by the client maps to
    /// its inspection id; every handler call appends again.
    /// </summary>
    private readonly List<string> myOrderedInspections = new List<string>();

    public RiderInspectionHost(ISolution solution, HighlightingSettingsManager manager, TextControlManager textControlManager)
    {
      myManager = manager;
      myTextControlManager = textControlManager;
      InspectionsModel = solution.GetProtocolSolution().GetInspectionsModel();
      InspectionsModel.GetRunnableInspections.Set(_ =>
      {
        var runs = new List<RiderRunnableInspectionModel>();
        foreach (var item in myManager.SeverityConfigurations)
        {
          // Internal inspections stay hidden outside internal mode; because they are skipped
          // before both adds, myOrderedInspections and runs stay aligned index for index.
          if (item.Internal && !Shell.Instance.IsInInternalMode)
            continue;

          myOrderedInspections.Add(item.Id);
          // Implementations whose language is named HTML are left out of the entry's language
          // list.
          runs.Add(new RiderRunnableInspectionModel(item.Title,
            myManager.GetInspectionImplementations(item.Id).Where(lang => lang.Name != "HTML").Select(it => new RdLanguage(it.Name)).ToList(), 
            myManager.GetGroupTitleByGroupId(item.GroupId)));
        }

        return new RiderGetRunnableInspectionsCallResult(runs);
      });
    }
    public void ShowInspectionScopeDialog(ISolution solution, RiderRunInspectionsArgs args)
    {
      var registrar = solution.GetComponent<RiderInspectionWindowRegistrar>();
      var inspectionId = args.InspectionId;
      IssueTypeGroup group = null;
      if (inspectionId.HasValue)
      {
        // inspectionId is a position in the runnable list, so a value of 2 picks the third
        // recorded id; with no id, group stays null.
        var issueType = new ConfigurableIssueType(myOrderedInspections[inspectionId.Value], myManager);
        group = new IssueTypeGroup(issueType, false);
      }
      // This is the project of the file in the current client's last focused editor, or null if
      // there is no such editor, file or project.
      var documentInfo = myTextControlManager.LastFocusedTextControlPerClient.ForCurrentClient()?.IfNotNull(it =>
        it.ToProjectFile(solution)?.IfNotNull(it2 => it2.GetProject()));
      // A null ProjectModelId selects whole-solution scope, and any other value selects
      // current-file scope.
      registrar.ShowInspectionScopeDialog(group, documentInfo, args.ProjectModelId == null ? RiderInspectionScopeModel.WholeSolution : RiderInspectionScopeModel.CurrentFile, args.ProjectModelId);
    }
    public InspectionsModel InspectionsModel { get; }
  }
}
