/*
 * Builds the single page of the solution folder rename dialog. A text box is bound to the
 * workflow's Name property, refreshes on every keystroke and is checked against a name pattern.
 * The page then works out where a directory named after the folder would sit on disk. It does this
 * by walking parent solution folders up to the solution directory, and shows a warning label when
 * such a directory already exists. The workflow must be initialized before GetPageContent runs,
 * because the page reads its Name and Element.
 */
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Diagnostics;
using JetBrains.IDE.UI;
using JetBrains.Application.UI.Components;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Validation;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.MelbeTra.Feature.Services.Refactorings;
using JetBrains.MelbeTra.Feature.Services.UI.Validation;
using JetBrains.MelbeTra.Refactorings.RenameProjectElement;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Refactorings.RenameSolutionFolder
{
  public class RenameSolutionFolderPage : SingleBeRefactoringPage
  {
    private readonly RenameSolutionFolderWorkflow myWorkflow;

    [NotNull] 
    private static readonly Regex ourNamePattern = new Regex(@"^[\p{L}\d.\-_ ]+$", RegexOptions.Compiled);

    public RenameSolutionFolderPage(RenameSolutionFolderWorkflow workflow)
      : base(workflow.WorkflowExecuterLifetime)
    {
      myWorkflow = workflow;
    }

    public override string Title => RenameProjectElementUtil.MakePageTitle("Solution Folder");

    public override string Description => 
      RenameProjectElementUtil.MakePageDescription("Solution Folder", myWorkflow.Element.Name);

    public override BeControl GetPageContent()
    {
      var grid = BeControls.GetGrid();

      // name
      var iconHostBase = myWorkflow.GetComponent<IconHostBase>();
      // Marks the name field as required.
      var iconModel = TextDataValidationEx.GetIcon(ValidationStates.Required, iconHostBase);
      var nameText = myWorkflow.Element.Name;
      var nameEdit = myWorkflow.Name
        .GetBeTextBox(Lifetime, updateTrigger: UpdateSourceTrigger.PropertyChanged)
        .WithDifferentText(nameText, Lifetime, iconModel, ValidationStates.Required, null, true)
        .WithValidationRule(
          Lifetime,
          s =>
          {
            // The rule reports the message set through the out parameter; CheckName's return value
            // is discarded.
            RenameProjectElementUtil.CheckName(s, ourNamePattern, out var message);
            return message;
          }, myWorkflow.Solution.Locks, ValidationStates.Required, null, true);

      grid.AddElements(
        nameEdit
          .WithDescription(Strings.NewN_ame_Text, Lifetime));

      // physical location
      var location = CalculatePhysicalPath(myWorkflow.Element);
      // The computed path ends with the element's own name by construction, so a mismatch means
      // the parent chain was resolved wrongly.
      Assertion.Assert(location.Name == nameText, "Wrong solution folder location");
      // The warning appears only for an absolute path that exists as a directory. For example, a
      // folder "Tests" beside an existing "Tests" directory in the solution directory triggers it.
      if (location.IsAbsolute && location.ExistsDirectory)
      {
        var warningIconModel = TextDataValidationEx.GetIcon(ValidationStates.Warning, iconHostBase);
        var message = Strings.DirectoryWithTheMatchingName_Exists_Text.Format(nameText.NON_LOCALIZABLE());
        grid.AddElements(message.GetBeLabel(warningIconModel, true));
      }

      return grid;
    }

    /// <summary>
    /// Recursion ends at null, which yields the solution directory. A parent that is not an
    /// IProject also becomes null and ends it, so folder B inside folder A maps to
    /// SolutionDirectory/A/B.
    /// </summary>
    private VirtualFileSystemPath CalculatePhysicalPath([CanBeNull] IProject project)
    {
      if (project == null)
        return myWorkflow.Solution.SolutionDirectory;
      return CalculatePhysicalPath(project.ParentFolder as IProject) / project.Name;
    }
  }
}
