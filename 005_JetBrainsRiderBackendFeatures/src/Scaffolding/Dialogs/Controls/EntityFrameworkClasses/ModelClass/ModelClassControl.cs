/*
 * Builds a combo box from the ModelClass property of ModelClassModel, listing the given class
 * presentations. It validates that the selection has a non-empty full class name.
 */
using JetBrains.ProjectModel;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Lifetimes;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Validation;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses.ModelClass
{
  public class ModelClassControl : ScaffoldingControl
  {
    private readonly ModelClassModel myModel;

    public BeComboBox ModelClassComboBox { get; }

    public ModelClassControl(Lifetime lifetime, IProject project, ModelClassModel model, ScaffoldingClassPresentation[] data) : base(lifetime, project)
    {
      myModel = model;
      // myModel must be assigned before this call, because InitModelClassComboBox reads it.
      ModelClassComboBox = InitModelClassComboBox(data);
    }

    public override void AddControlToGrid(BeSpanGrid grid)
    {
      grid.AddColumnElementToNewRow(ModelClassComboBox.WithDescription(Strings._ModelClass_Text, Lifetime));
    }

    private BeComboBox InitModelClassComboBox(ScaffoldingClassPresentation[] data)
    {
      var comboBox = myModel.ModelClass.GetBeComboBox(Lifetime,
        data,
        new PresentComboItem<ScaffoldingClassPresentation, string>((_, element, _) => element.Presentation.IMPORTANT_TODO())
      ).WithValidationRule(Lifetime, () =>
      {
        // The rule passes only for a non-null selection whose FullClassName is non-empty; a null
        // selection or an empty name gives the SpecifyAModelClass error.
        var scaffoldingClassPresentation = myModel.ModelClass.Value;
        return scaffoldingClassPresentation != null && !scaffoldingClassPresentation.FullClassName.IsNullOrEmpty();
      }, Strings.SpecifyAModelClass_Text, ValidationStates.validationError);
      
      // With zero candidate classes, the error result is set directly on the combo box, so the
      // field is marked invalid from the start.
      if (data.IsEmpty())
      {
        comboBox.ValidationResult.Set(new ValidationResult(ValidationStates.validationError, Strings.SpecifyAModelClass_Text));
      }

      return comboBox;
    }
  }
}
