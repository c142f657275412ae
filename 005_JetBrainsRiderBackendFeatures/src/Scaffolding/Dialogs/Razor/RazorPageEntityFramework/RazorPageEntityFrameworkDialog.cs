/*
 * Shows the modal dialog for adding Razor pages generated from an Entity Framework model class and
 * data context, and turns the choices into a RazorPageEntityFrameworkDialogResult. The base class
 * collects EntityFrameworkClassesData before GetDialog runs. CreateEditor passes that data, with
 * the stored dialog and icon hosts, to the classes control, and lays out name, template, classes,
 * options and layout controls over one RazorPageEntityFrameworkModel. The Add handler reads the
 * model plus the stored layout control, so CreateEditor must run first, which GetDialog ensures.
 */
using System.Linq;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.RazorPage;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Common;
using JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Common.ModelType;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.EntityFramework;
using JetBrains.Util;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.EntityFrameworkClasses;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ItemName;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageOptions;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageTemplate;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.LayoutPage;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Razor.RazorPageEntityFramework
{
  public class RazorPageEntityFrameworkDialog : ScaffoldingDialogWithEntityFrameworkClassData
  {
    private const string Id = "RazorPageEntityFrameworkDialog";
    private static readonly string ourTitle = Strings.AddRazorPageUsingEntityFramework_Text;
    /// <summary>
    /// Kept for the EntityFrameworkClassesControl that CreateEditor builds later.
    /// </summary>
    private readonly IDialogHost myDialogHost;
    private readonly IconHostBase myIconHost;
    private readonly RazorPageEntityFrameworkModel myModel;
    /// <summary>
    /// Assigned in CreateEditor; the Add handler reads its enabled states.
    /// </summary>
    private LayoutPageWithSwitchControl myLayoutPageWithSwitchControl;

    public RazorPageEntityFrameworkDialog(Lifetime lifetime, IProject project, string razorPageName, FileSystemPath location, IDialogHost dialogHost, IconHostBase iconHost)
      : base(lifetime, project, location, dialogHost)
    {
      myModel = new RazorPageEntityFrameworkModel(razorPageName);
      
      myDialogHost = dialogHost;
      myIconHost = iconHost;
    }

    public override BeDialog GetDialog(Lifetime lifetime, IProject project, EntityFrameworkClassesData data, System.Threading.Tasks.TaskCompletionSource<ScaffoldingDialogResult> taskCompletionSource)
    {
      return CreateEditor(lifetime, project, data).InDialog(ourTitle, Id, DialogModality.MODAL, BeControlSizes.GetSize(BeControlSizeType.LARGE, BeControlSizeType.FIT_TO_CONTENT)).WithOkButton(lifetime, () =>
      {
        var itemName = myModel.RazorPageNameModel.ItemName.Value;
        // The template chosen in the template control; Empty is never offered there.
        var template = myModel.RazorPageTemplateModel.Template.Value;
        var entityFrameworkClasses = myModel.EntityFrameworkClassesModel;
        // Sends the full class names of the chosen model and data context, not their display text.
        var modelClass = entityFrameworkClasses.ModelClassModel.ModelClass.Value.FullClassName;
        var dataContextClass = entityFrameworkClasses.DataContextClassModel.DataContextClass.Value.FullClassName;
        var razorPageOptionsModel = myModel.RazorPageOptionsModel;
        var createAsPartialView = razorPageOptionsModel.CreateAsPartialView.Value;
        // Taken as ticked, with no check of the checkbox's enabled state, unlike the layout values
        // below.
        var referenceScriptLibraries = razorPageOptionsModel.ReferenceScriptLibraries.Value;
        var useLayoutPage = myModel.LayoutPageWithSwitchModel.UseLayoutPage.Value && myLayoutPageWithSwitchControl.UseLayoutPageCheckBox.Enabled.Value;
        // Null whenever the layout text box is disabled, such as while a partial view is chosen.
        var layoutPage = myLayoutPageWithSwitchControl.LayoutPageTextBox.Enabled.Value ? myLayoutPageWithSwitchControl.LayoutPageValue : null;
        taskCompletionSource.TrySetResult(new RazorPageEntityFrameworkDialogResult(true, itemName, template, modelClass, dataContextClass, createAsPartialView, referenceScriptLibraries, useLayoutPage, layoutPage));
      }, text:Strings.Add_Text).WithCancelButton(lifetime);
    }

    private BeControl CreateEditor(Lifetime lifetime, IProject project, EntityFrameworkClassesData entityFrameworkData)
    {
      var grid = BeControls.GetSpanGrid("auto,*");

      new RazorPageNameControl(lifetime, project, Location, myModel.RazorPageNameModel).AddControlToGrid(grid);

      // Offers every RazorPageTemplate value except Empty.
      var razorPageTemplates = BeUtil.GetEnumValues<RazorPageTemplate>()
        .Where(template => template != RazorPageTemplate.Empty);
      var nullableValue = new RazorPageTemplateControl(lifetime, project, myModel.RazorPageTemplateModel, razorPageTemplates);
      nullableValue.AddControlToGrid(grid);

      var entityFrameworkClassesControl = new EntityFrameworkClassesControl(lifetime, project, myDialogHost, myIconHost, entityFrameworkData, myModel.EntityFrameworkClassesModel,
        true);
      entityFrameworkClassesControl.AddControlToGrid(grid);

      new RazorPageOptionsControl(lifetime, project, myModel.RazorPageOptionsModel).AddControlToGrid(grid);
      
      myLayoutPageWithSwitchControl = new LayoutPageWithSwitchControl(lifetime, project, myModel.LayoutPageWithSwitchModel, false);
      myLayoutPageWithSwitchControl.AddControlToGrid(grid);
      
      // Subscribes on the Lifetime field, not the parameter. Ticking partial view sends New = true
      // and disables the layout controls; unticking enables them again.
      myModel.RazorPageOptionsModel.CreateAsPartialView.Change.Advise(Lifetime, args =>
      {
        if (args.HasNew)
        {
          var set = !args.New;
          myLayoutPageWithSwitchControl.SetEnabled(set);
        }        
      });

      

      return grid;
    }
  }
}
