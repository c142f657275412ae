using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Validation;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses.DataContextClass.CreateDataContext;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses.DataContextClass
{
  /// <summary>
  /// The data context class of a dialog: a choice of the project's data context classes and, where
  /// creating one is allowed, a button that asks for the name of a new one and picks it.
  /// </summary>
  public class DataContextClassControl : ScaffoldingControl
  {
    private readonly IDialogHost myDialogHost;
    private readonly DataContextClassModel myModel;

    public BeComboBox DataContextClassComboBox { get; }

    public BeButton AddDataContextClassButton { get; }

    public DataContextClassControl(Lifetime lifetime, IProject project, IDialogHost dialogHost, IIconHost iconHost,
      ScaffoldingClassPresentation[] data, DataContextClassModel model, bool allowCreateDataContext) : base(lifetime, project)
    {
      myDialogHost = dialogHost;
      myModel = model;
      DataContextClassComboBox = InitDataContextClassComboBox(data);
      AddDataContextClassButton = BeControls.GetButton(Strings.Add_Text.GetBeLabel(), lifetime, AddDataContextClass);
      AddDataContextClassButton.Enabled.Value = allowCreateDataContext;
    }

    public override void AddControlToGrid(BeSpanGrid grid)
    {
      var contextGrid = BeControls.GetEmptyGrid(GridOrientation.Vertical);
      contextGrid.AddElement(DataContextClassComboBox).AddElement(AddDataContextClassButton, BeSizingType.Content);
      grid.AddColumnElementToNewRow(contextGrid.WithDescription(Strings._DataContextClass_Text, Lifetime));
    }

    /// <summary>
    /// The combo box is bound to the model's DataContextClass property, as the model class's is to
    /// its own.
    /// </summary>
    private BeComboBox InitDataContextClassComboBox(ScaffoldingClassPresentation[] data)
    {
      return myModel.DataContextClass.GetBeComboBox(Lifetime,
        data,
        new PresentComboItem<ScaffoldingClassPresentation, string>((_, element, _) => element.Presentation)
      ).WithValidationRule(Lifetime, () =>
      {
        var scaffoldingClassPresentation = myModel.DataContextClass.Value;
        return scaffoldingClassPresentation != null && !scaffoldingClassPresentation.FullClassName.IsNullOrEmpty();
      }, Strings.SpecifyADataContextClass_Text, ValidationStates.validationError);
    }

    /// <summary>
    /// Asks for the new class's name (the project's data namespace and a context named after the
    /// project to begin with); the name given becomes the model's data context class, one that does
    /// not exist yet.
    /// </summary>
    private void AddDataContextClass()
    {
      var dialog = new CreateDataContextClassDialog(Lifetime, Project, $"{Project.Name}.Data.{Project.Name}Context");
      myDialogHost.Show(dialog.CreateDialog(name =>
        myModel.DataContextClass.Value = new ScaffoldingClassPresentation(name, name, false)), Lifetime);
    }
  }
}
