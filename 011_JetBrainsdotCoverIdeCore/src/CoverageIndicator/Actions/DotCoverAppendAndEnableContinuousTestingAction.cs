/*
 * Defines a checkable menu action that either turns continuous testing on or off, or appends the
 * tests of the session in context to it. Update and Execute both call IsValid, which reads the
 * session in context and the controller from the data context. A missing controller hides the
 * action and makes Execute do nothing. When a session is present and is not the continuous testing
 * session, its tests are appended. Otherwise the action toggles continuous testing. GetRequirement
 * chooses what must be ready before the action runs, based on whether a document is in context.
 */
using System.Diagnostics.CodeAnalysis;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.dotCover.Interactive.Core.Resources;
using JetBrains.DocumentModel;
using JetBrains.DocumentModel.DataContext;
using JetBrains.dotCover.Ide.Core.Resources;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting.Controller;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting;
using JetBrains.dotCover.Ide.Core.UnitTesting;
using JetBrains.MelbeTra.Feature.Services.Actions;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Session;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Actions
{
  [ActionAttribute(typeof(Strings), "DotCoverAppendAndEnableContinuousTestingActionText",
    Icon = typeof(DotCoverThemedIcons.UnitTestingAppendToContinuousTestingSession))]
  public class DotCoverAppendAndEnableContinuousTestingAction : ICheckableAction
  {
    public bool Update(IDataContext context, CheckedActionPresentation presentation)
    {
      // Only a missing controller hides the action; a null session still leaves it visible.
      if (!IsValid(context, out var session, out var ctController))
      {
        presentation.Visible = false;
        return false;
      }

      var isCtEnable = ctController.ContinuousTestingEnabled();
      var isCtSessionExists = session != null && session.IsContinuousTestingSession();

      presentation.Visible = true;
      presentation.Image = DotCoverThemedIcons.UnitTestingAppendToContinuousTestingSession.Id;
      // The check mark shows only when the session in context is the continuous testing session
      // and that session currently exists. With no session in context, the text offers appending
      // even though Execute will toggle.
      presentation.Checked = isCtSessionExists && isCtEnable;
      presentation.Text = isCtSessionExists
        ? isCtEnable
          ? Strings.ContinuousTestingTurnOff
          : Strings.ContinuousTestingTurnOn
        : Strings.DotCoverAppendAndEnableContinuousTestingActionText;

      return true;
    }

    public void Execute(IDataContext context)
    {
      if (!IsValid(context, out var session, out var ctController))
        return;

      // With no session, or with the continuous testing session itself in context, there is
      // nothing to append, so the click toggles continuous testing instead.
      if (session == null || session.IsContinuousTestingSession())
      {
        ctController.ToggleContinuousTesting();
      }
      else
      {
        // The session's current criterion becomes the element set passed to AppendTests.
        var criteria = session.Criterion.GetValue();
        UnitTestElements elements = new UnitTestElements(criteria);
        ctController.AppendTests(session, elements, true);
      }
    }

    public IActionRequirement GetRequirement(IDataContext dataContext)
    {
      // If a document is in context, only the current PSI file is required. Otherwise the
      // requirement asks for all documents to be committed.
      if (dataContext.GetData(DocumentModelDataConstants.DOCUMENT) != null)
        return CurrentPsiFileRequirement.FromDataContext(dataContext);
      return CommitAllDocumentsRequirement.TryGetInstance(dataContext);
    }

    [SuppressMessage("MelbeTra", "AssignNullToNotNullAttribute")]
    private static bool IsValid(IDataContext context, out IUnitTestSession session, out IContinuousTestingController ctController)
    {
      // The session may be null here; callers must handle that case themselves.
      session = context.TryGetSessionFromContextSession();
      ctController = context.TryGetContinuousTestingController();
      return ctController != null;
    }
  }
}
