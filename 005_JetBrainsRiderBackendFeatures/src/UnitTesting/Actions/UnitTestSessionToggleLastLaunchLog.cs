/*
 * Defines a text-style action that switches a Rider unit test session between showing the last
 * launch log and showing test output. Update and Execute both find the session descriptor in the
 * data context. Execute flips its IsLastLaunchLogDisplayed flag, and Update reads the same flag to
 * choose the label and icon.
 */
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.DataContext;
using JetBrains.Application.I18n;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.UnitTestFramework.Actions;
using JetBrains.MelbeTra.UnitTestFramework.Resources;
using JetBrains.MelbeTra.UnitTestFramework.UI.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel;
using JetBrains.Rider.Backend.Features.UnitTesting.Sessions;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Actions
{
  [Action("UnitTestSession.ToggleLastLaunchLog", typeof(Resources.Strings), "LastLaunchLog_Text", Id = 283)]
  public  class UnitTestSessionToggleLastLaunchLog: IExecutableAction
  {
    public IActionRequirement GetRequirement(IDataContext dataContext)
    {
      // The requirement that commits all documents is taken from the context and applies before
      // the action runs.
      return CommitAllDocumentsRequirement.TryGetInstance(dataContext);
    }
    
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      presentation.DisplayStyle = ActionPresentation.DisplayStyles.Text;
      var descriptor = context.GetData<IUnitTestSessionTreeViewModel>(UnitTestDataConstants.Session.IN_CONTEXT.Tree) as RiderUnitTestSessionDescriptor;

      // Returning false when the tree view model is not a RiderUnitTestSessionDescriptor leaves
      // the action unavailable.
      if (descriptor == null)
        return false;

      var boolProp = descriptor.IsLastLaunchLogDisplayed;
      var value = boolProp.Value;

      var selectedNode = descriptor.SelectedNode.Value;
      var unitTestSessionTreeNode = selectedNode as IUnitTestSessionTreeNode;
      // While the log is shown, the button offers the way back to test output, using the selected
      // node's status icon and name. A node whose rich text is "MyTest" gets the formatted test
      // output text for "MyTest". With no selected node it falls back to the test method icon and
      // "Test Output". When the log is hidden, it shows the session icon and the last launch log
      // label.
      presentation.Image = value
        ? unitTestSessionTreeNode == null ? UnitTestingThemedIcons.TestMethod.Id : RiderUnitTestTreeNodePresenter.GetStatusIcon(unitTestSessionTreeNode)
        : UnitTestingThemedIcons.Session.Id;
      presentation.Text = value
        ? selectedNode == null ? "Test Output" : Resources.Strings.FormattedTestOutput_Text.Format(selectedNode.RichText.Value?.Text)
        : Resources.Strings.LastLaunchLog_Text;

      return true;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var descriptor = context.GetData<IUnitTestSessionTreeViewModel>(UnitTestDataConstants.Session.IN_CONTEXT.Tree) as RiderUnitTestSessionDescriptor;

      if (descriptor == null)
        return;

      var boolProp = descriptor.IsLastLaunchLogDisplayed;
      boolProp.Value = !boolProp.Value;
    }
  }
}
