/*
 * Extends the layout page picker for Identity scaffolding with a leading hint label and
 * project-bound path validation. Validate returns an empty path as Normal with no message, sends
 * an absolute path to CheckAbsolutePath and any other path to CheckRelativePath. Both return
 * ProjectMismatchError when the path lies outside this project, and otherwise defer to
 * ValidateLayoutFileExtension, which can report ExtensionMismatchError. Each result is a tuple of
 * message, optional icon and validation state.
 */
#nullable enable
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.RazorViewGeneration;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.LayoutPage;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using JetBrains.Util.Extension;
using static JetBrains.IDE.UI.Extensions.BeLayouterExtensions;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.Identity.IdentityLayoutPage;

public class IdentityLayoutPageControl : LayoutPageControl
{
  public IdentityLayoutPageControl(Lifetime lifetime, IProject project, LayoutPageModel model) : base(lifetime,
    project, model)
  {
  }

  public override void AddControlToGrid(BeSpanGrid grid)
  {
    BeLabel label = Strings.SelectAnExistingLayoutPageOrSpecify_Text.GetBeLabel();
    // The label gets its own row before the base control adds its rows.
    grid.AddColumnElementToNewRow(label, BeSizingType.Star, sizingType2: BeSizingType.Content);
    base.AddControlToGrid(grid);
  }

  protected override (string, IconModel?, ValidationStates) Validate(string path)
  {
    if (path.IsNullOrEmpty())
      return ("".NON_LOCALIZABLE(), null, ValidationStates.Normal);
    FileSystemPath parsedPath = FileSystemPath.TryParse(path);
    return parsedPath.IsAbsolute
      ? CheckAbsolutePath(parsedPath)
      : CheckRelativePath(Project, parsedPath);
  }

  private (string, IconModel?, ValidationStates) CheckAbsolutePath([NotNull] FileSystemPath path)
  {
    // With the project at C:\Src\App, C:\Src\App\Pages\_Layout.cshtml goes on to the extension
    // check, while C:\Other\_Layout.cshtml gets the mismatch error.
    return !path.StartsWith(Project.Location.ToNativeFileSystemPath()) ? ProjectMismatchError() : ValidateLayoutFileExtension(path);
  }

  protected override (string, IconModel?, ValidationStates) ProjectMismatchError()
  {
    return (Strings.SpecifyAnExistingOrNewCSHTMLFileFrom_Text.Format(((IProjectModelElement) Project).Name.NON_LOCALIZABLE()), null, ValidationStates.Error);
  }

  protected override (string, IconModel?, ValidationStates) ExtensionMismatchError() => 
      (Strings.SpecifyAPathToAnExistingOrNewCSHTML_Text, null, ValidationStates.Error);

  private (string, IconModel?, ValidationStates) CheckRelativePath([NotNull] IProject project, [NotNull] FileSystemPath path)
  {
    string[] components = path.Components.ToStringArray();
    // A path with no components is treated like empty input: no message and a Normal state.
    if (components.IsEmpty())
      return ("".NON_LOCALIZABLE(), null, ValidationStates.Normal);
    // For a project named App, App/Pages/_Layout.cshtml goes on to the extension check, while
    // Pages/_Layout.cshtml fails because its first component is Pages.
    string projectName = components[0];
    return ((IProjectModelElement) project).Name != projectName ? ProjectMismatchError() : ValidateLayoutFileExtension(path);
  }
}
