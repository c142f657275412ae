/*
 * Builds the dialog for generating Razor pages with Entity Framework CRUD and converts its inputs
 * into a RazorPageEntityFrameworkCrudDialogResult on OK. CreateEditor puts a caption, the model
 * and data context pickers, the Razor page options and a layout page control in one grid. All of
 * them are bound to a single RazorPageEntityFrameworkCrudModel, and the layout control is kept in
 * a field for the OK handler. No item name is collected, so the result carries none.
 */
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.LayoutPage;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageOptions;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.EntityFramework;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using JetBrains.Lifetimes;
using System.Threading.Tasks;
using JetBrains.Application.I18n;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.Rider.Backend.Resources;
using System;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Razor.RazorPageEntityFrameworkCrud
{
  public class RazorPageEntityFrameworkCrudDialog : ScaffoldingDialogWithEntityFrameworkClassData
  {
    private const string Id = "RazorPageEntityFrameworkCrudDialog";
    private static readonly string ourTitle = Strings.AddRazorPageUsingEntityFrameworkCRUD_Text;
    private readonly IDialogHost myDialogHost;
    private readonly IconHostBase myIconHost;
    private readonly RazorPageEntityFrameworkCrudModel myModel;
    /// <summary>
    /// Only the layout control is kept as a field, because the OK handler needs its enabled states;
    /// the other controls are read only through the model.
    /// </summary>
    private LayoutPageWithSwitchControl myLayoutPageWithSwitchControl;

    public RazorPageEntityFrameworkCrudDialog(Lifetime lifetime, IProject project, FileSystemPath location,
      IDialogHost dialogHost, IconHostBase iconHost)
      : base(lifetime, project, location, dialogHost)
    {
      myModel = new RazorPageEntityFrameworkCrudModel();
      myDialogHost = dialogHost;
      myIconHost = iconHost;
    }

    public override BeDialog GetDialog(Lifetime lifetime, IProject project, EntityFrameworkClassesData data,
      TaskCompletionSource<ScaffoldingDialogResult> taskCompletionSource)
    {
      return CreateEditor(lifetime, project, data)
        .InDialog(ourTitle, Id, size: BeControlSizes.GetSize(BeControlSizeType.ExtraLarge, BeControlSizeType.Large))
        .WithOkButton(lifetime, () =>
        {
          var dataModel = myModel.EntityFrameworkClassesModel;
          // Both class names are read from the model whatever the state of the pickers, with no
          // enabled check.
          var modelClass = dataModel.ModelClassModel.ModelClass.Value.FullClassName;
          var dataContextClass = dataModel.DataContextClassModel.DataContextClass.Value.FullClassName;

          var razorPageOptionsModel = myModel.RazorPageOptionsModel;
          var createAsPartialView = razorPageOptionsModel.CreateAsPartialView.Value;
          // The script libraries flag is taken straight from the model with no enabled-state
          // check.
          var referenceScriptLibraries = razorPageOptionsModel.ReferenceScriptLibraries.Value;

          var layoutPageWithSwitchModel = myModel.LayoutPageWithSwitchModel;
          // Layout use counts only while its checkbox is enabled, and the path is sent as null
          // when its text box is disabled. The partial view handler in CreateEditor is what
          // switches them.
          var useLayoutPage = layoutPageWithSwitchModel.UseLayoutPage.Value
            && myLayoutPageWithSwitchControl.UseLayoutPageCheckBox.Enabled.Value;

          var layoutTextBox = myLayoutPageWithSwitchControl.LayoutPageTextBox;
          var layoutPage = layoutTextBox.Enabled.Value ? myLayoutPageWithSwitchControl.LayoutPageValue : null;

          taskCompletionSource.TrySetResult(
            new RazorPageEntityFrameworkCrudDialogResult(true, modelClass, dataContextClass,
              createAsPartialView, referenceScriptLibraries, useLayoutPage, layoutPage));
        }, null, true, Strings.Add_Text)
        .WithCancelButton(lifetime);
    }

    private BeControl CreateEditor(Lifetime lifetime, IProject project, EntityFrameworkClassesData entityFrameworkData)
    {
      var result = BeControls.GetSpanGrid(verticalLayout: "auto,*");

      var generateControllers =
        Strings.GenerateRazorPagesUsingEntityFramework_Text + Environment.NewLine.NON_LOCALIZABLE();
      var label = generateControllers.GetBeLabel();
      label.AddColumnElementToNewRow(result);

      var entityFrameworkClassesControl = new EntityFrameworkClassesControl(lifetime, project, myDialogHost, myIconHost,
        entityFrameworkData, myModel.EntityFrameworkClassesModel, true);
      entityFrameworkClassesControl.AddControlToGrid(result);

      var optionsControl = new RazorPageOptionsControl(lifetime, project, myModel.RazorPageOptionsModel);
      optionsControl.AddControlToGrid(result);

      myLayoutPageWithSwitchControl =
        new LayoutPageWithSwitchControl(lifetime, project, myModel.LayoutPageWithSwitchModel, false);
      myLayoutPageWithSwitchControl.AddControlToGrid(result);

      // Creating partial views passes false to the layout control's SetEnabled, and unchecking
      // passes true. Changes without a new value are ignored.
      myModel.RazorPageOptionsModel.CreateAsPartialView.Change.Advise(Lifetime, args =>
      {
        if (args.HasNew)
        {
          var enabled = !args.New;
          myLayoutPageWithSwitchControl.SetEnabled(enabled);
        }
      });

      return result;
    }
  }
}
