/*
 * Shows the modal dialog for adding a plain Razor page and turns the user's choices into a
 * RazorPageDialogResult. GetDialog first calls CreateEditor, which builds the name, options and
 * layout controls over one RazorPageModel and stores two of those controls in fields. The Add
 * handler then reads both the model and those stored controls, so it depends on CreateEditor
 * having run. A subscription on CreateAsPartialView disables the layout controls while a partial
 * view is chosen.
 */
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.RazorPageOptions;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.ItemName;
using JetBrains.Util;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Controls.LayoutPage;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.Razor.RazorPage
{
  public class RazorPageDialog : ScaffoldingDialogWithNoData
  {
    private const string Id = "RazorPageDialog";
    private readonly RazorPageModel myModel;
    /// <summary>
    /// Assigned in CreateEditor; the Add handler reads the enabled state of its script-libraries
    /// checkbox.
    /// </summary>
    private RazorPageOptionsControl myOptionsControl;
    private LayoutPageWithSwitchControl myLayoutPageWithSwitchControl;
    private static readonly string ourTitle = Strings.AddRazorPage_Text;

    public RazorPageDialog(Lifetime lifetime, IProject project, string razorPageName, FileSystemPath location, IDialogHost dialogHost) : base(lifetime, project, location, dialogHost)
    {
      myModel = new RazorPageModel(razorPageName);
    }

    public override BeDialog GetDialog(Lifetime lifetime, IProject project, ScaffoldingDialogData data, System.Threading.Tasks.TaskCompletionSource<ScaffoldingDialogResult> taskCompletionSource)
    {
      return CreateEditor(lifetime, project)
        .InDialog(ourTitle, Id, DialogModality.MODAL, BeControlSizes.GetSize(BeControlSizeType.LARGE, BeControlSizeType.FIT_TO_CONTENT))
        .WithOkButton(lifetime, () =>
        {
          var itemName = myModel.RazorPageNameModel.ItemName.Value;
          var razorPageOptionsModel = myModel.RazorPageOptionsModel;
          var generatePageModel = razorPageOptionsModel.GeneratePageModelClass.Value;
          var createAsPartialView = razorPageOptionsModel.CreateAsPartialView.Value;
          // Reports true only while the checkbox is both ticked and enabled, and CreateEditor
          // starts it disabled, so a ticked but disabled box yields false.
          var referenceScriptLibraries = razorPageOptionsModel.ReferenceScriptLibraries.Value && myOptionsControl.ReferenceScriptLibrariesCheckBox.Enabled.Value;
          var useLayoutPage = myModel.LayoutPageWithSwitchModel.UseLayoutPage.Value && myLayoutPageWithSwitchControl.UseLayoutPageCheckBox.Enabled.Value;
          // Null rather than the typed path whenever the text box is disabled, for example after
          // Create as partial view was ticked.
          var layoutPage = myLayoutPageWithSwitchControl.LayoutPageTextBox.Enabled.Value ? myLayoutPageWithSwitchControl.LayoutPageValue : null;

          taskCompletionSource.TrySetResult(new RazorPageDialogResult(true, itemName, generatePageModel, createAsPartialView, referenceScriptLibraries, useLayoutPage, layoutPage));
        }, text:Strings.Add_Text)
        .WithCancelButton(lifetime);
    }

    private BeControl CreateEditor(Lifetime lifetime, IProject project)
    {
      var grid = BeControls.GetSpanGrid("auto,*"); 

      new RazorPageNameControl(lifetime, project, Location, myModel.RazorPageNameModel).AddControlToGrid(grid);

      myOptionsControl = new RazorPageOptionsControl(lifetime, project, myModel.RazorPageOptionsModel);
      myOptionsControl.AddControlToGrid(grid);
      
      myOptionsControl.ReferenceScriptLibrariesCheckBox.Enabled.SetValue(false);

      myLayoutPageWithSwitchControl = new LayoutPageWithSwitchControl(lifetime, project, myModel.LayoutPageWithSwitchModel, false);
      myLayoutPageWithSwitchControl.AddControlToGrid(grid);
      
      // Subscribes on the Lifetime field given to the constructor, not on the lifetime parameter,
      // so the link lasts as long as that outer lifetime.
      myModel.RazorPageOptionsModel.CreateAsPartialView.Change.Advise(Lifetime, args =>
      {
        if (args.HasNew)
        {
          // Ticking partial view gives New = true and set = false, so the layout controls are
          // disabled; unticking gives set = true and enables them again.
          var set = !args.New;
          myLayoutPageWithSwitchControl.SetEnabled(set);
        }        
      });

      return grid;
    }
  }
}
