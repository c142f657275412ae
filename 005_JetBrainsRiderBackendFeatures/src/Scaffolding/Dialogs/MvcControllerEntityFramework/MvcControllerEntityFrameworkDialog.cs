/*
 * Builds the dialog that collects settings for generating an MVC controller with Entity Framework
 * actions, and turns them into a result when the user confirms. CreateEditor lays out the
 * controller name, model and data context pickers, view options and layout page controls over one
 * shared model object, and keeps the view options and layout controls in fields. GetDialog calls
 * CreateEditor first because its OK handler reads those fields along with the model to decide
 * which values are sent. It then completes the task source with a
 * MvcControllerEntityFrameworkDialogResult.
 */
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ItemName;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.LayoutPage;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ViewsOptions;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.EntityFramework;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using JetBrains.Util.Extension;
using JetBrains.Lifetimes;
using System.Threading.Tasks;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.MvcControllerEntityFramework
{
  public class MvcControllerEntityFrameworkDialog : ScaffoldingDialogWithEntityFrameworkClassData
  {
    private const string Id = "MvcControllerEntityFrameworkDialog";
    private static readonly string ourTitle = Strings.AddMVCControllerWithActionsUsingEntity_Text;
    private readonly IconHostBase myIconHost;
    private readonly MvcControllerEntityFrameworkModel myModel;
    private readonly IDialogHost myDialogHost;
    /// <summary>
    /// Assigned in CreateEditor and read by the OK handler for its script libraries checkbox state,
    /// so it stays null until the editor has been built.
    /// </summary>
    private ViewsOptionsControl myViewsOptionsControl;
    private LayoutPageWithSwitchControl myLayoutPageWithSwitchControl;

    public MvcControllerEntityFrameworkDialog(Lifetime lifetime, IProject project, string controllerName,
      FileSystemPath location, IDialogHost dialogHost, IconHostBase iconHost)
      : base(lifetime, project, location, dialogHost)
    {
      myIconHost = iconHost;
      myDialogHost = dialogHost;
      // The model starts from the passed controller name. Every control built in CreateEditor
      // binds to a part of this one instance, which is how the OK handler sees the user's input.
      myModel = new MvcControllerEntityFrameworkModel(controllerName);
    }

    public override BeDialog GetDialog(Lifetime lifetime, IProject project, EntityFrameworkClassesData data,
      TaskCompletionSource<ScaffoldingDialogResult> taskCompletionSource)
    {
      // CreateEditor runs before the OK handler is attached, so the control fields are set by the
      // time the handler can fire.
      return CreateEditor(lifetime, project, data)
        .InDialog(ourTitle, Id, size: BeControlSizes.GetSize(BeControlSizeType.ExtraLarge, BeControlSizeType.Large))
        .WithOkButton(lifetime, () =>
        {
          var controllerName = myModel.ControllerModel.ItemName.Value;

          var entityFrameworkClassesModel = myModel.EntityFrameworkClassesModel;
          var modelClass = entityFrameworkClassesModel.ModelClassModel.ModelClass.Value.FullClassName;
          var dataContextClass = entityFrameworkClassesModel.DataContextClassModel.DataContextClass.Value.FullClassName;

          var viewsOptionsModel = myModel.ViewsOptionsModel;
          var generateViews = viewsOptionsModel.GenerateViews.Value;
          // A checked box counts only while the checkbox is enabled. With GenerateViews off, the
          // handler in CreateEditor disables it, so a value left checked earlier yields false
          // here.
          var referenceScriptLibraries = viewsOptionsModel.ReferenceScriptLibraries.Value &&
            myViewsOptionsControl.ReferenceScriptLibrariesCheckBox.Enabled.Value;

          var layoutPageWithSwitchModel = myModel.LayoutPageWithSwitchModel;
          var useLayoutPage = layoutPageWithSwitchModel.UseLayoutPage.Value &&
            myLayoutPageWithSwitchControl.UseLayoutPageCheckBox.Enabled.Value;

          var layoutTextBox = myLayoutPageWithSwitchControl.LayoutPageTextBox;
          // The layout path is sent as null rather than the typed text whenever the text box is
          // disabled.
          var layoutPage = layoutTextBox.Enabled.Value ? myLayoutPageWithSwitchControl.LayoutPageValue : null;

          // TrySetResult completes the task only once; a later call returns false and leaves the
          // first result in place.
          taskCompletionSource.TrySetResult(
            new MvcControllerEntityFrameworkDialogResult(true, controllerName, modelClass, dataContextClass,
              generateViews, referenceScriptLibraries, useLayoutPage, layoutPage));
        }, null, true, Strings.Add_Text)
        .WithCancelButton(lifetime);
    }

    private BeControl CreateEditor(Lifetime lifetime, IProject project,
      EntityFrameworkClassesData entityFrameworkData)
    {
      var result = BeControls.GetSpanGrid(verticalLayout: "auto,*");

      var viewNameControl =
        new ControllerNameControl(lifetime, Project, Location, myModel.ControllerModel);
      viewNameControl.AddControlToGrid(result);

      var entityFrameworkClassesControl =
        new EntityFrameworkClassesControl(lifetime, project, myDialogHost, myIconHost,
          entityFrameworkData, myModel.EntityFrameworkClassesModel, true);
      entityFrameworkClassesControl.AddControlToGrid(result);

      myViewsOptionsControl = new ViewsOptionsControl(lifetime, project, myModel.ViewsOptionsModel);
      myViewsOptionsControl.AddControlToGrid(result);

      myLayoutPageWithSwitchControl =
        new LayoutPageWithSwitchControl(lifetime, project, myModel.LayoutPageWithSwitchModel, false);
      myLayoutPageWithSwitchControl.AddControlToGrid(result);

      // Keeps the script libraries checkbox and the layout page control in step with
      // GenerateViews. For example, unchecking it passes false to both, and the OK handler then
      // sends false for reference scripts. Changes without a new value are ignored.
      myModel.ViewsOptionsModel.GenerateViews.Change.Advise(Lifetime, args =>
      {
        if (args.HasNew)
        {
          var enabled = args.New;
          myViewsOptionsControl.ReferenceScriptLibrariesCheckBox.Enabled.SetValue(enabled);
          myLayoutPageWithSwitchControl.SetEnabled(enabled);
        }
      });

      return result;
    }
  }
}
