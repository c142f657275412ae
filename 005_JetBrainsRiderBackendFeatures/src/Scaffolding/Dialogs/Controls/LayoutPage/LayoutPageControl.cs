/*
 * The text box edits the model's LayoutPage property directly. Its validation rule runs Validate
 * on each value and shows the resulting description, icon and status with the box. Subclasses can
 * override Validate and the error builders while sharing the extension check.
 */
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Collections.Viewable;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Validation;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.MelbeTra.Feature.Services.UI.Validation;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.LayoutPage
{
  /// <summary>
  /// The path of the layout page, in a text box that validates it as it changes, with a comment on
  /// the path beside it: an empty path passes, any other must name a .cshtml file.
  /// </summary>
  public class LayoutPageControl : ScaffoldingControl
  {
    private const string LayoutFileExtension = ".cshtml";

    public readonly BeTextBox LayoutPageTextBox;
    public readonly BeLabel PathCommentLabel;
    private readonly LayoutPageModel myModel;

    /// <summary>The layout page's path as given.</summary>
    public string LayoutPageValue => myModel.LayoutPage.Value;

    public LayoutPageControl(Lifetime lifetime, IProject project, LayoutPageModel model) : base(lifetime, project)
    {
      myModel = model;
      // The rule is registered for the control's lifetime, so it stops applying once that lifetime
      // ends.
      LayoutPageTextBox = model.LayoutPage.GetBeTextBox(Lifetime).WithValidationRule(Lifetime, ValidationRule);
      PathCommentLabel = Strings.LayoutPagePathComment_Text.GetBeLabel();
    }

    public override void AddControlToGrid(BeSpanGrid grid)
    {
      grid.AddColumnElementToNewRow(LayoutPageTextBox);
      grid.AddColumnElementToNewRow(PathCommentLabel);
    }

    protected virtual (string Description, IconModel Icon, ValidationStates Status) Validate(string path)
    {
      // Returns before any parsing, so a blank field never reaches the extension check.
      if (path.IsNullOrEmpty())
        return ("".NON_LOCALIZABLE(), null, ValidationStates.Normal);
      return ValidateLayoutFileExtension(FileSystemPath.TryParse(path));
    }

    protected (string, IconModel, ValidationStates) ValidateLayoutFileExtension([NotNull] FileSystemPath path)
    {
      // The comparison ignores case: Views/Shared/_Layout.CSHTML passes, while _Layout.razor, or a
      // path with no extension, gets the extension error.
      return path.ExtensionWithDot.Equals(LayoutFileExtension, System.StringComparison.OrdinalIgnoreCase)
        ? ("".NON_LOCALIZABLE(), null, ValidationStates.Normal)
        : ExtensionMismatchError();
    }

    /// <summary>
    /// The project's name is inserted into the localized message through Format.
    /// </summary>
    protected virtual (string, IconModel, ValidationStates) ProjectMismatchError() =>
      (Strings.SpecifyAnExistingOrNewCSHTMLFileFrom_Text.Format(((IProjectModelElement) Project).Name.NON_LOCALIZABLE()), null, ValidationStates.Error);

    protected virtual (string, IconModel, ValidationStates) ExtensionMismatchError() =>
      (Strings.SpecifyAPathToAnExistingOrNewCSHTML_Text, null, ValidationStates.Error);

    /// <summary>
    /// Validate is virtual, so this rule calls a subclass's override when there is one.
    /// </summary>
    private ValidationRuleWithProperty<string> ValidationRule(IViewableProperty<string> property) =>
      new ValidationRuleWithProperty<string>(property, path => Validate(path));
  }
}
