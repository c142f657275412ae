/*
 * Shows a small modal dialog that asks for the name of a new data context class, checks it and
 * hands it back through a callback. The text box is bound to a model property seeded with the
 * initial text and flagged while empty. Pressing Add runs an asynchronous check that takes the
 * namespace from a dotted name or defaults to the project name plus ".Data", then collects the
 * classes in that namespace. A clash with an existing class puts a validation error on the text
 * box and leaves the dialog open. Otherwise the callback receives the name and the dialog result
 * is set to OK.
 */
using System.Linq;
using JetBrains.Application.I18n;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.EntityFramework;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.MelbeTra.Feature.Services.UI.Validation;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses.DataContextClass.CreateDataContext
{
  public class CreateDataContextClassDialog
  {
    private static readonly string ourTitle = Strings.AddDataContext_Text;
    private const string Id = "EntityFrameworkClassesControl.AddDataContextDialog";

    private readonly Lifetime myLifetime;
    private readonly IProject myProject;
    private readonly CreateDataContextClassModel myModel;
    private readonly EntityFrameworkDataCollector myDataCollector;

    public readonly BeTextBox DataContextClassNameTextBox;

    public CreateDataContextClassDialog(Lifetime lifetime, IProject project, string initialText)
    {
      myLifetime = lifetime;
      myProject = project;
      myModel = new CreateDataContextClassModel(initialText);
      // The collector is tied to the dialog's lifetime, so its work ends with the dialog.
      myDataCollector = new EntityFrameworkDataCollector(lifetime);

      DataContextClassNameTextBox = InitDataContextClassNameTextBox();
    }

    public BeDialog CreateDialog(System.Action<string> okButtonAction)
    {
      var dialog = CreateEditor()
        .InDialog(ourTitle, Id, DialogModality.Modal, BeControlSizes.GetSize(BeControlSizeType.Long, BeControlSizeType.Tall), DialogLayoutPersistenceMode.RespectUserSize);
      return dialog
        .WithCustomButton(Strings.Add_Text, myLifetime,
          () =>
          {
            // The async check is started without being awaited, so the button handler returns at
            // once. Only HandleAdd sets the OK result, after the duplicate check has passed.
            HandleAdd(okButtonAction, dialog).NoAwait();
          })
        .WithCancelButton(myLifetime);
    }

    private BeControl CreateEditor()
    {
      var labeledTextBox = DataContextClassNameTextBox
        .WithDescription(Strings.NewDataContextType_Text, myLifetime);

      return BeControls.GetGrid(GridOrientation.Vertical,
          (labeledTextBox, BeSizingType.Auto))
        .WithColumnsFeelingLucky("auto,*");
    }

    private BeTextBox InitDataContextClassNameTextBox()
    {
      return myModel.DataContextClassName.GetBeTextBox(myLifetime)
        .WithTextNotEmpty(myLifetime);
    }

    private async System.Threading.Tasks.Task HandleAdd(System.Action<string> okButtonAction, BeDialog dialog)
    {
      string newClassName = myModel.DataContextClassName.Value;
      // Example: "MyApp.Data.ShopContext" splits into three parts, so maxIndex is 2 and the
      // namespace is "MyApp.Data". A bare "ShopContext" gives maxIndex 0, so the project name plus
      // ".Data" is used instead.
      var parts = newClassName.Split('.');
      var maxIndex = parts.Length - 1;
      var entityFrameworkNamespace = maxIndex > 0
        ? StringUtil.Join(parts.Take(maxIndex), ".")
        : myProject.Name + ".Data";

      var dataCollector = await myDataCollector.GetClassesWithNamespaceAsync(myProject, entityFrameworkNamespace);
      var existingClass = dataCollector.ScaffoldingClasses
        .FirstOrDefault(clazz => clazz.FullClassName == (maxIndex > 0 ? newClassName : entityFrameworkNamespace + "." + newClassName));

      if (existingClass != null)
      {
        DataContextClassNameTextBox.ValidationResult.SetValue(new ValidationResult(ValidationStates.Invalid,
          Strings.Class_AlreadyExists_Text.Format(existingClass.FullClassName.NON_LOCALIZABLE())));

        return;
      }

      // The callback receives the name exactly as typed, not the namespace-qualified form used in
      // the check.
      okButtonAction(myModel.DataContextClassName.Value);
      dialog.Result.SetValue(DialogResult.OK);
    }
  }
}
