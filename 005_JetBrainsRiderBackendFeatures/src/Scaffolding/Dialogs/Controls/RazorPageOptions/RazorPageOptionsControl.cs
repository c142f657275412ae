/*
 * Shows an Options heading followed by one checkbox for each Razor page option the model actually
 * carries. The constructor creates checkboxes only for non-null model properties. AddControlToGrid
 * then places the label and each existing checkbox on its own row, in the fixed order page model
 * class, partial view, script libraries.
 */
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.Options;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageOptions
{
  public class RazorPageOptionsControl : ScaffoldingControl
  {
    private readonly RazorPageOptionsModel myModel;
    public BeLabel OptionsLabel { get; }
    public BeCheckbox GeneratePageModelClassCheckBox { get; }
    public BeCheckbox CreateAsPartialViewCheckBox { get; }
    public BeCheckbox ReferenceScriptLibrariesCheckBox { get; }

    public RazorPageOptionsControl(
      Lifetime lifetime,
      IProject project,
      RazorPageOptionsModel model) : base(lifetime, project)
    {
      myModel = model;

      OptionsLabel = Strings.Options_Text.GetBeLabel();

      // Model properties are null for options the model was not built with, and the matching
      // checkbox property then stays null too.
      if (myModel.GeneratePageModelClass != null)
      {
        GeneratePageModelClassCheckBox = myModel.GeneratePageModelClass.GetBeCheckBox(Lifetime, RazorPageOption.GeneratePageModelClass.Description(), true);
      }
      
      if (myModel.CreateAsPartialView != null)
      {
        CreateAsPartialViewCheckBox = myModel.CreateAsPartialView.GetBeCheckBox(Lifetime, RazorPageOption.CreateAsPartialView.Description(), true);
      }
      
      if (myModel.ReferenceScriptLibraries != null)
      {
        ReferenceScriptLibrariesCheckBox = myModel.ReferenceScriptLibraries.GetBeCheckBox(Lifetime, RazorPageOption.ReferenceScriptLibraries.Description(), true);
      }
    }

    public override void AddControlToGrid(BeSpanGrid grid)
    {
      grid.AddColumnElementToNewRow(OptionsLabel);

      // These null checks mirror the constructor, so an absent option leaves no empty row.
      if (GeneratePageModelClassCheckBox != null)
      {
        grid.AddColumnElementToNewRow(GeneratePageModelClassCheckBox);
      }

      if (CreateAsPartialViewCheckBox != null)
      {
        grid.AddColumnElementToNewRow(CreateAsPartialViewCheckBox);
      }
      
      if (ReferenceScriptLibrariesCheckBox != null)
      {
        grid.AddColumnElementToNewRow(ReferenceScriptLibrariesCheckBox);
      }
    }
  }
}
