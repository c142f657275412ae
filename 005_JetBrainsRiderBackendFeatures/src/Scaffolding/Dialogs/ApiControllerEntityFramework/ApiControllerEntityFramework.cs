/*
 * Builds the modal dialog for scaffolding an API controller backed by Entity Framework classes.
 * The constructor creates one model holding the controller name and the chosen model and data
 * context classes. GetDialog lays out a grid with a controller name control and an Entity
 * Framework classes control, both bound to that model, and wraps it in a dialog. On OK it
 * completes the caller's task source with a result carrying the controller name and the full names
 * of the selected model and data context classes. The result type extends the base scaffolding
 * result with those two class names.
 */
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ItemName;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.EntityFramework;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Util;
using JetBrains.IDE.UI.Extensions.Properties;
using System.Threading.Tasks;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.ApiControllerEntityFramework
{
  public class ApiControllerEntityFrameworkDialog : ScaffoldingDialogWithEntityFrameworkClassData
  {
    private static readonly string ourTitle = Strings.AddAPIControllerWithActionsUsingEntity_Text;
    private readonly IconHostBase myIconHost;
    private const string Id = "ApiControllerEntityFrameworkDialog";

    private readonly ApiControllerEntityFrameworkModel myModel;


    public ApiControllerEntityFrameworkDialog(Lifetime lifetime, IProject project, string controllerName,
      FileSystemPath location, IDialogHost dialogHost) : base(lifetime, project, location, dialogHost)
    {
      // The icon host is resolved from the shell once per dialog and handed to the classes
      // control, which needs it for its own UI.
      myIconHost = Shell.Instance.GetComponent<IconHostBase>();
      myModel = new ApiControllerEntityFrameworkModel(controllerName);
    }

    public override BeDialog GetDialog(Lifetime lifetime, IProject project,
      EntityFrameworkClassesData data, TaskCompletionSource<ScaffoldingDialogResult> taskCompletionSource)
    {
      return CreateEditor(lifetime, project, data)
        .InDialog(ourTitle, Id, DialogModality.Modal, BeControlSizes.GetSize(BeControlSizeType.Long, BeControlSizeType.Tall), DialogLayoutPersistenceMode.RespectUserSize)
        .WithOkButton(lifetime, () =>
        {
          // TrySetResult does not throw if the task source has already been completed; it then
          // just returns false.
          taskCompletionSource.TrySetResult(new ApiControllerEntityFrameworkDialogResult(
            true,
            myModel.ControllerModel.ItemName.Value,
            myModel.EntityFrameworkDataModel.ModelClassModel.ModelClass.Value.FullClassName,
            myModel.EntityFrameworkDataModel.DataContextClassModel.DataContextClass.Value.FullClassName));
        }, null, true, Strings.Add_Text).WithCancelButton(lifetime);
    }

    private BeControl CreateEditor(Lifetime lifetime, IProject project, EntityFrameworkClassesData entityFrameworkData)
    {
      // Both controls add their rows to this single grid, so they share its two-column layout.
      var beSpanGrid = BeControls.GetSpanGrid("auto,*", BeMarginType.Big);
      var itemNameControl = new ControllerNameControl(lifetime, project, Location, myModel.ControllerModel);
      itemNameControl.AddControlToGrid(beSpanGrid);

      var entityFrameworkClassesControl = new EntityFrameworkClassesControl(lifetime, project, DialogHost, myIconHost,
        entityFrameworkData, myModel.EntityFrameworkDataModel, true);
      entityFrameworkClassesControl.AddControlToGrid(beSpanGrid);
      return beSpanGrid;
    }
  }

  public class ApiControllerEntityFrameworkDialogResult : ScaffoldingDialogResult
  {
    public readonly string ModelClass;
    public readonly string DataContextClass;

    public ApiControllerEntityFrameworkDialogResult(bool isOkButton, string controllerName, string modelClass, string dataContextClass) : base(
      isOkButton, controllerName)
    {
      ModelClass = modelClass;
      DataContextClass = dataContextClass;
    }
  }
}
