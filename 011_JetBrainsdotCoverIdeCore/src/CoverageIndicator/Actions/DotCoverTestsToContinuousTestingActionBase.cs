/*
 * Provides a base for actions that pass the test elements chosen by a subclass to the continuous
 * testing controller, calling either SetTests or AppendTests. Update and Execute share one
 * validity check, so the action is offered exactly when Execute gets past that check. Execute also
 * needs a controller from the context and otherwise does nothing. Subclasses supply only the
 * Action kind and the way elements are gathered from the context.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.DocumentModel.DataContext;
using JetBrains.dotCover.Ide.Core.UnitTesting;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting.Controller;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.ContinuousTesting;
using JetBrains.MelbeTra.Feature.Services.Actions;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch;
using JetBrains.MelbeTra.UnitTestFramework.Session;

namespace JetBrains.dotCover.Ide.Core.CoverageIndicator.Actions
{
  public abstract class DotCoverTestsToContinuousTestingActionBase : IExecutableAction, IActionWithUpdateRequirement, IActionWithExecuteRequirement
  {
    /// <summary>
    /// Selects the controller call that Execute makes: Set maps to SetTests and Add maps to
    /// AppendTests.
    /// </summary>
    protected enum SessionAction
    {
      Set,
      Add
    }

    protected abstract DotCoverTestsToContinuousTestingActionBase.SessionAction Action { get; }

    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
      => IsValid(context, out _, out _);


    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      if (!IsValid(context, out var session, out var testElements))
        return;

      var continuousTestingController = context.TryGetContinuousTestingController();
      if (continuousTestingController == null)
        return;

      switch (Action)
      {
        case SessionAction.Set:
          continuousTestingController.SetTests(session, testElements, explicitlyUserInduced: false);
          break;

        case SessionAction.Add:
          continuousTestingController.AppendTests(session, testElements, explicitlyUserInduced: false);
          break;
      }
    }

    private bool IsValid(IDataContext context, out IUnitTestSession session, out UnitTestElements testElements)
    {
      session = context.TryGetSessionFromContextSession();
      testElements = GetUnitTestElements(context);
      // A context session that is itself a continuous testing session is rejected even when
      // elements exist. A missing session is allowed, and validity then rests only on the elements
      // not being null.
      if (session != null && session.IsContinuousTestingSession())
      {
        return false;
      }

      return testElements != null;
    }

    protected abstract UnitTestElements GetUnitTestElements(IDataContext context);


    /// <summary>
    /// With a document in context the action requires the current PSI file, and otherwise it
    /// requires the result of trying to get the commit-all-documents requirement.
    /// </summary>
    public IActionRequirement GetRequirement(IDataContext dataContext)
    {
      var document = dataContext.GetData(DocumentModelDataConstants.DOCUMENT);
      return document != null
        ? CurrentPsiFileRequirement.FromDataContext(dataContext)
        : CommitAllDocumentsRequirement.TryGetInstance(dataContext);
    }
  }
}
