/*
 * Shows Rider's dialog for editing a project's path mappings. RunPathMappingEditorImpl queues a
 * read-locked job that loads the mapping and asks RiderPathMappingController for editable models.
 * It then builds a dialog with a help label above a list that has add and remove buttons. Each row
 * holds a state combo box, a web-path text box, and a real-path text box with project-item
 * completion and validation. The real-path box is collapsed unless the row's state is Substitute.
 * OK saves the models back through the controller under a read lock. Closing the dialog ends its
 * lifetime and releases every row and subscription made for it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Application.UI.WindowManagement;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.DocumentModel;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.IDE.UI.Extensions.Validation;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.UI;
using JetBrains.MelbeTra.Feature.Services.UI.Automation;
using JetBrains.MelbeTra.Psi.Impl.Paths;
using JetBrains.MelbeTra.Psi.Paths;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Paths
{
  [SolutionComponent]
  public class RiderPathMappingManager : PathMappingManagerImpl
  {
    /// <summary>
    /// Parent for the per-dialog lifetime defined in RunPathMappingEditorImpl.
    /// </summary>
    private readonly Lifetime myLifetime;
    private readonly ISolution mySolution;
    private readonly IDialogHost myDialogHost;
    private readonly IconHost myIconHost;
    private readonly IShellLocks myShellLocks;
    private readonly RiderPathMappingController myPathMappingController;

    public RiderPathMappingManager(Lifetime lifetime, ISolution solution, ISettingsStore settingsStore,
      IViewableProjectsCollection projects, IDialogHost dialogHost, IconHost iconHost, IShellLocks shellLocks, RiderPathMappingController pathMappingController) : base(
      lifetime, solution, settingsStore, projects)
    {
      myLifetime = lifetime;
      mySolution = solution;
      myDialogHost = dialogHost;
      myIconHost = iconHost;
      myShellLocks = shellLocks;
      myPathMappingController = pathMappingController;
    }

    /// <summary>
    /// Builds the combo-box entry for a state: a label with the enum's name and the Substitute icon
    /// for Substitute, or the Ignore icon for any other value.
    /// </summary>
    private BeControl GetPathStateControl(PathStateAction action)
    {
      var iconId = action == PathStateAction.Substitute
        ? CommonThemedIcons.Substitute.Id
        : CommonThemedIcons.Ignore.Id;
      var model = myIconHost.Transform(iconId);
      return action.ToString().TODO().GetBeLabel(icon: model);
    }

    /// <summary>
    /// Returns five controls per row, matching the five column headers set in CreateEditor: spacer,
    /// state, web path, real path, spacer.
    /// </summary>
    private List<BeControl> PresentControlLine(IProject project, Lifetime lifetime, PathModelElement element,
      IList<IProjectModelElement> rootElements)
    {
      var beSpacer = BeControls.GetSpacer();
      var stateSelector = BeComboBoxExtensions.GetBeComboBoxFromEnum<PathStateAction>(element.State, lifetime,
        (lt, value, properties) => { return GetPathStateControl(value); });
      var webPathSelector =
        element.WebPath.GetBeTextBox(lifetime, false,
          ValidationStyle.PropagateList);
      // Completion offers items under rootElements. The typed path is checked by the controller
      // against this project.
      var realPathSelector = element.RealPath.GetBeTextBox(lifetime, false, ValidationStyle.PropagateList)
        .WithProjectItemCompletion(mySolution, lifetime, rootElements: rootElements)
        .WithValidationRule(lifetime, path => myPathMappingController.ValidateRealPath(project, path), myShellLocks);

      element.State.Change.Advise(lifetime, args =>
      {
        // Change events without a new value are ignored. A state change shows the real-path box
        // only for Substitute and collapses it otherwise.
        if (!args.HasNew)
          return;
        realPathSelector.Visible.Value = args.New == PathStateAction.Substitute
          ? ControlVisibility.Visible : ControlVisibility.Collapsed;
      });
      var beSpacer2 = BeControls.GetSpacer();

      return new List<BeControl> {beSpacer, stateSelector, webPathSelector, realPathSelector, beSpacer2};
    }

    private BeControl CreateEditor(Lifetime lifetime, IProject project, ListEvents<PathModelElement> pathList)
    {
      var help = Strings.PathMappingHelpsRiderAnalyzeResources_Text
        .GetBeLabel(isMultiline: true);

      ISolution projectContainerSolution = mySolution;
      // The solution is the only root offered to the real-path completion.
      var rootElements = new IProjectModelElement[] {projectContainerSolution};

      // Each row is built under its own element lifetime. A new row starts as Ignore with an empty
      // web path and a real path taken from ChooseProjectItemController.PresentInternal for the
      // project.
      var list = new Property<PathModelElement>(lifetime, "RiderPathMappingManager.SelectedPath")
        .GetBeSingleSelectionListWithToolbar<PathModelElement>(pathList, lifetime,
          (elementLt, element, properties) => PresentControlLine(project, elementLt, element, rootElements),
          myIconHost, new[] {",auto", "Action,auto", "Web Path,*", "Project Path,*", ",auto"}, true)
        .AddButtonWithListAction(BeListAddAction.Add, _ =>
        {
          return new PathModelElement(PathStateAction.Ignore, string.Empty,
            ChooseProjectItemController.PresentInternal(project));
        })
        .AddButtonWithListAction<PathModelElement>(BeListAction.Remove);

      // The help text keeps its natural height and the list fills the rest of the dialog.
      return BeControls.GetGrid(GridOrientation.Vertical, (help, BeSizingType.Fit), ((BeControl)list, BeSizingType.Fill));
    }

    protected override void RunPathMappingEditorImpl(IProject project, VirtualFileSystemPath preselectedPath)
    {
      // Child of the component lifetime, so closing the dialog or ending the component disposes
      // everything bound to it.
      var definition = Lifetime.Define(myLifetime);
      var lifetime = definition.Lifetime;
      // The load and dialog build run later, inside a queued read lock, rather than on the calling
      // path.
      myShellLocks.QueueReadLock(lifetime, nameof(RiderPathMappingManager), () =>
      {
        var pathMapping = GetPathMappingImpl(project);
        var pathModels = myPathMappingController.GetPathModels(pathMapping, lifetime, project);

        var dialog = CreateEditor(lifetime, project, pathModels)
          .InDialog(Strings.PathMappingFor__Caption.Format(project.Name.NON_LOCALIZABLE()),
            size: BeControlSizes.GetSize(BeControlSizeType.ExtraLarge, BeControlSizeType.Large)).WithOkButton(
            lifetime, () =>
            {
              // Only OK writes the edited models back to the mapping. Cancel leaves the mapping
              // unchanged.
              myShellLocks.ExecuteWithReadLock(() => myPathMappingController.SavePathModelChanges(pathMapping, pathModels));
            }).WithCancelButton(lifetime);

        // The close callback terminates the dialog's lifetime definition, which ends the bindings
        // and list subscriptions created above.
        myDialogHost.Show(dialog, default(Lifetime), () => definition.Terminate());
      });
    }
  }
}
