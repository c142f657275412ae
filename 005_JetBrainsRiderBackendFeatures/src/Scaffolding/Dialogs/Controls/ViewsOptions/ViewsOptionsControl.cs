/*
 * Binds two checkboxes to the model's GenerateViews and ReferenceScriptLibraries properties and
 * places them on the grid in two rows.
 */
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ViewsOptions
{
  /// <summary>
  /// Whether the controller's views are generated, and whether they reference the script libraries.
  /// </summary>
  public class ViewsOptionsControl : ScaffoldingControl
  {
    public readonly BeCheckbox GenerateViewsCheckBox;
    public readonly BeCheckbox ReferenceScriptLibrariesCheckBox;

    public ViewsOptionsControl(Lifetime lifetime, IProject project, ViewsOptionsModel model) : base(lifetime, project)
    {
      // Each checkbox is tied to the control's lifetime and reads and writes its model property,
      // so a toggle shows up in the model.
      GenerateViewsCheckBox = model.GenerateViews.GetBeCheckBox(Lifetime, Strings.GenerateViews_DescriptionText);
      ReferenceScriptLibrariesCheckBox = model.ReferenceScriptLibraries.GetBeCheckBox(Lifetime, Strings.ReferenceScriptLibraries_DescriptionText);
    }

    public override void AddControlToGrid(BeSpanGrid grid)
    {
      // Rows are added in order: the generate-views checkbox first, the script-libraries checkbox
      // below it.
      grid.AddColumnElementToNewRow(GenerateViewsCheckBox);
      grid.AddColumnElementToNewRow(ReferenceScriptLibrariesCheckBox);
    }
  }
}
