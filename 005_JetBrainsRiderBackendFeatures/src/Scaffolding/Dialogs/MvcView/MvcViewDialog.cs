/*
 * Builds the dialog for adding an MVC view and converts its inputs into a MvcViewDialogResult on
 * OK. CreateEditor creates the name, template, Entity Framework class, Razor options and layout
 * page controls over one MvcViewModel. It wires two change handlers that enable or disable
 * controls, then adds the controls to the grid. The OK handler in GetDialog reads the model but
 * also checks each control's enabled state, so values behind a disabled control become null or
 * false in the result.
 */
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.RazorPage;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ItemName;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.LayoutPage;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageOptions;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageTemplate;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.EntityFramework;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using JetBrains.Lifetimes;
using System.Threading.Tasks;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.Rider.Backend.Resources;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.MvcView
{
  public class MvcViewDialog : ScaffoldingDialogWithEntityFrameworkClassData
  {
    private const string Id = "MvcViewDialog";
    private static readonly string ourTitle = Strings.AddMVCView_Text;
    private readonly IDialogHost myDialogHost;
    private readonly IconHostBase myIconHost;
    private readonly MvcViewModel myModel;
    /// <summary>
    /// Set in CreateEditor and read by both the template change handler and the OK handler, which
    /// is why it is a field rather than a local.
    /// </summary>
    private EntityFrameworkClassesControl myEntityFrameworkClassesControl;
    private RazorPageOptionsControl myOptionsControl;
    private LayoutPageWithSwitchControl myLayoutPageWithSwitchControl;

    public MvcViewDialog(Lifetime lifetime, IProject project, string viewName, FileSystemPath location,
      IDialogHost dialogHost, IconHostBase iconHost)
      : base(lifetime, project, location, dialogHost)
    {
      myModel = new MvcViewModel(viewName);
      myDialogHost = dialogHost;
      myIconHost = iconHost;
    }

    public override BeDialog GetDialog(Lifetime lifetime, IProject project, EntityFrameworkClassesData data,
      TaskCompletionSource<ScaffoldingDialogResult> taskCompletionSource)
    {
      // CreateEditor runs first and fills the control fields that the OK handler later reads.
      return CreateEditor(lifetime, project, data)
        .InDialog(ourTitle, Id, size: BeControlSizes.GetSize(BeControlSizeType.ExtraLarge, BeControlSizeType.Large))
        .WithOkButton(lifetime, () =>
        {
          var viewName = myModel.MvcViewNameModel.ItemName.Value;
          var template = myModel.RazorPageTemplateModel.Template.Value;

          var entityFrameworkClassesModel = myModel.EntityFrameworkClassesModel;

          // The model and data context names stay null unless their combo boxes are enabled.
          // Choosing the Empty template disables both, so an Empty view is sent with no model or
          // context.
          string modelClass = null;
          if (myEntityFrameworkClassesControl.ModelClassComboBox.Enabled.Value)
          {
            modelClass = entityFrameworkClassesModel.ModelClassModel.ModelClass.Value.FullClassName;
          }

          string dataContextClass = null;
          if (myEntityFrameworkClassesControl.DataContextClassComboBox.Enabled.Value)
          {
            dataContextClass = entityFrameworkClassesModel.DataContextClassModel.DataContextClass.Value.FullClassName;
          }

          var razorPageOptionsModel = myModel.RazorPageOptionsModel;
          var createAsPartialView = razorPageOptionsModel.CreateAsPartialView.Value;
          // This checkbox is also disabled for the Empty template, so a check left from earlier
          // then yields false.
          var referenceScriptLibraries = razorPageOptionsModel.ReferenceScriptLibraries.Value
            && myOptionsControl.ReferenceScriptLibrariesCheckBox.Enabled.Value;

          var layoutPageWithSwitchModel = myModel.LayoutPageWithSwitchModel;
          var useLayoutPage = layoutPageWithSwitchModel.UseLayoutPage.Value
            && myLayoutPageWithSwitchControl.UseLayoutPageCheckBox.Enabled.Value;

          var layoutTextBox = myLayoutPageWithSwitchControl.LayoutPageTextBox;
          // The layout path is null whenever its text box is disabled, even if text was typed.
          var layoutPage = layoutTextBox.Enabled.Value ? myLayoutPageWithSwitchControl.LayoutPageValue : null;

          taskCompletionSource.TrySetResult(
            new MvcViewDialogResult(true, viewName, template, modelClass, dataContextClass,
              createAsPartialView, referenceScriptLibraries, useLayoutPage, layoutPage));
        }, null, true, Strings.Add_Text)
        .WithCancelButton(lifetime);
    }

    private BeControl CreateEditor(Lifetime lifetime, IProject project, EntityFrameworkClassesData entityFrameworkData)
    {
      var result = BeControls.GetSpanGrid(verticalLayout: "auto,*");

      var viewNameControl =
        new ViewNameControl(lifetime, project, Location, myModel.MvcViewNameModel);
      var razorPageTemplateControl =
        new RazorPageTemplateControl(lifetime, project, myModel.RazorPageTemplateModel);
      // The three controls the handlers touch are created before the handlers are advised, so the
      // handler bodies never see an unassigned field.
      myEntityFrameworkClassesControl =
        new EntityFrameworkClassesControl(lifetime, project, myDialogHost, myIconHost, entityFrameworkData,
          myModel.EntityFrameworkClassesModel);
      myOptionsControl = new RazorPageOptionsControl(lifetime, project, myModel.RazorPageOptionsModel);
      myLayoutPageWithSwitchControl =
        new LayoutPageWithSwitchControl(lifetime, project, myModel.LayoutPageWithSwitchModel, false);

      myModel.RazorPageTemplateModel.Template.Change.Advise(Lifetime, args =>
      {
        // A change without a new value keeps the controls enabled; otherwise they are enabled for
        // every template except Empty. Example: picking Empty sets isEnabled to false, which
        // disables both class pickers and the script libraries checkbox.
        var isEnabled = !args.HasNew || args.New != RazorPageTemplate.Empty;

        myEntityFrameworkClassesControl.ModelClassComboBox.Enabled.Set(isEnabled);
        myEntityFrameworkClassesControl.DataContextClassComboBox.Enabled.Set(isEnabled);

        myOptionsControl.ReferenceScriptLibrariesCheckBox.Enabled.SetValue(isEnabled);
      });

      myModel.RazorPageOptionsModel.CreateAsPartialView.Change.Advise(Lifetime, args =>
      {
        if (args.HasNew)
        {
          // The value is inverted: creating a partial view turns the layout page control off, and
          // clearing the option turns it back on. A change without a new value does nothing.
          var enabled = !args.New;
          myLayoutPageWithSwitchControl.SetEnabled(enabled);
        }
      });

      // Controls are added only after all handlers are wired, and the order of these calls sets
      // their order in the grid.
      viewNameControl.AddControlToGrid(result);
      razorPageTemplateControl.AddControlToGrid(result);
      myEntityFrameworkClassesControl.AddControlToGrid(result);
      myOptionsControl.AddControlToGrid(result);
      myLayoutPageWithSwitchControl.AddControlToGrid(result);

      return result;
    }
  }
}
