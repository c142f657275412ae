/*
 * Builds the C# interactive options page from the CSharpInteractiveOptions settings, in three
 * groups under headers: tool settings, tool window behavior, and other. The arguments text box and
 * the check boxes bind straight to their settings entries. The tool path instead goes through a
 * local property. That property starts from the stored path or from a detected tool, and it writes
 * back to the settings on every change.
 */
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.DataFlow;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.PathActions;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.Resources;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using System.Linq;

namespace JetBrains.Rider.Backend.Features.Interactive.Csi.Options
{
  [OptionsPage("CSharpInteractiveOptionsPage", "CSharpInteractive", typeof(ProjectModelThemedIcons.CsharpProject),
    NameResourceType = typeof(Strings), NameResourceName = nameof(Strings.CSharpInteractiveOptionPageTitle))]
  public class CSharpInteractiveOptionsPage : BeSimpleOptionsPage
  {
    private readonly CSharpInteractiveDetector myCSharpInteractiveDetector;
    private readonly IconHostBase myIconHost;

    public CSharpInteractiveOptionsPage(Lifetime lifetime, OptionsPageContext optionsPageContext,
      OptionsSettingsSmartContext optionsSettingsSmartContext, CSharpInteractiveDetector cSharpInteractiveDetector,
      IconHostBase iconHost, ICommonFileDialogs commonFileDialogs)
      : base(lifetime, optionsPageContext, optionsSettingsSmartContext)
    {
      // Both fields must be assigned before AddToolPathFileChooserOption runs, because it reads
      // them.
      myCSharpInteractiveDetector = cSharpInteractiveDetector;
      myIconHost = iconHost;

      AddHeader(Strings.ToolSettings_Header_Text);
      AddToolPathFileChooserOption(lifetime, commonFileDialogs);
      var argumentsTextBox = GetProperty((CSharpInteractiveOptions s) => s.ToolArguments)
        .GetBeTextBox(lifetime);
      AddControl(Strings.Arguments_Text.GetBeLabel(), false);
      AddControl(argumentsTextBox);

      AddHeader(Strings.ToolWindowBehavior_Header_Text);
      AddBoolOption((CSharpInteractiveOptions s) => s.FocusOnOpenToolWindow,
        Strings.OpeningCInteractiveToolFocusesToolWindow_BoolOption_Text,
        Strings.OpeningCInteractiveToolFocusesToolWindow_BoolOption_ToolTip);
      AddBoolOption((CSharpInteractiveOptions s) => s.FocusOnSendLineText,
        Strings.SendLineFocusesToolWindow_BoolOption_Text,
        Strings.SendLineFocusesToolWindow_BoolOption_ToolTip);
      AddBoolOption((CSharpInteractiveOptions s) => s.MoveCaretOnSendLineText,
        Strings.SendLineMovesCaretDown_BoolOption_Text,
        Strings.SendLineMovesCaretDown_BoolOption_ToolTip);

      AddHeader(Strings.Other_Header_Text);
      AddBoolOption((CSharpInteractiveOptions s) => s.BuildOnReferenceProject,
        Strings.ActionReferenceInCInteractiveBuilds_BoolOption_Text,
        Strings.ActionReferenceInCInteractiveBuilds_BoolOption_ToolTip);
    }

    private void AddToolPathFileChooserOption(Lifetime lifetime, ICommonFileDialogs commonFileDialogs)
    {
      // Bridges the file chooser and the ToolPath setting, and lives as long as the page.
      var toolPathProperty = new Property<FileSystemPath>(lifetime, "ToolPathProperty");
      var toolPath = FileSystemPath.TryParse(OptionsSettingsSmartContext
        .GetValue((CSharpInteractiveOptions options) => options.ToolPath));
      // The detection result is materialised once because it is read twice: for the default path
      // and for the list of choices.
      var csharpInteractiveTools = myCSharpInteractiveDetector.DetectInteractiveToolPath(OptionsSettingsSmartContext).AsArray();
      // When detection finds nothing, the fallback is the empty virtual path for the solution
      // context, converted to a native path.
      var cSharpInteractiveToolPath = csharpInteractiveTools.FirstOrDefault(VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext)).ToNativeFileSystemPath();
      // The stored path is used only when it is non-empty and names an existing file; otherwise
      // the detected default is shown.
      if (toolPath != FileSystemPath.Empty && toolPath.ExistsFile)
      {
        toolPathProperty.Value = toolPath;
      }
      else
      {
        toolPathProperty.Value = cSharpInteractiveToolPath;
      }
      // Subscribed after the initial value is set, so only user changes are saved, as the path
      // string or as an empty string when the new value is null.
      toolPathProperty.Change.Advise_NoAcknowledgement(lifetime, args =>
        OptionsSettingsSmartContext.SetValue((CSharpInteractiveOptions options) => options.ToolPath, args.New?.ToString() ?? string.Empty));
      // Full paths of every detected tool, offered as choices in the chooser.
      var csharpInteractiveToolPaths = csharpInteractiveTools.ToList(it => it.FullPath);

      AddControl(Strings.CInteractiveTool_Text.GetBeLabel(), false);
      // The detected path serves as the chooser's default, and a path to a file that does not
      // exist is flagged with a warning rather than an error.
      AddFileChooserOption(toolPathProperty, Strings.PathToCInteractiveTool_FileChooserOption_ToolTip, cSharpInteractiveToolPath,
        myIconHost, commonFileDialogs, cSharpInteractiveToolPath, false, null, csharpInteractiveToolPaths,
        (BeSimplePathValidationRules.IsFileExist, ValidationStates.Warning));
      AddCommentText(Strings.RiderRequiresACInteractiveToolSuchAs_CommentText_Text);
    }
  }
}
