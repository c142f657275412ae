/*
 * Visual-tooltip view for a popup indicator view model. It takes its lifetime definition and
 * indicator context from the view model. It ends that lifetime as soon as the view model signals
 * it is about to execute, so anything scoped to the lifetime is torn down. ExecuteAutoImportAction
 * rebuilds a backend data context from protocol data constants under that lifetime and passes it
 * to the popup indicator's Alt+Enter handler. The nested escape handler cancels the popup, but
 * only for the text control the indicator belongs to.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.ActionsRevised.Handlers;
using JetBrains.Application.UI.ActionSystem;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.Automation;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Actions.Backend;
using JetBrains.RdBackend.Common.Features.Actions;
using JetBrains.MelbeTra.Intentions.Bulbs;
using JetBrains.MelbeTra.Intentions.Extensibility;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Services;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.UI.Icons;
using JetBrains.Util;
using JetBrains.Util.DataStructures;

namespace JetBrains.Rider.Backend.Features.Intentions;

[View(ViewKind.VisualTooltip)]
public class RiderPopupIndicator : IView<PopupIndicatorViewModel>, IViewModelPresenter
{
  private readonly SolutionModel mySolutionModel;
  private readonly RiderUiContextModel myUIContextModel;
  private readonly PopupIndicatorViewModel myViewModel;
  private readonly IActionManager myActionManager;
  private readonly ILogger myLogger;
  private readonly IconHost myIconHost;
  private readonly LifetimeDefinition myLifetimeDefinition;
  private readonly BulbIndicatorContext myBulbIndicatorContext;

  public RiderPopupIndicator([NotNull] PopupIndicatorViewModel viewModel, IActionManager actionManager,
    SolutionModel solutionModel, RiderUiContextModel uiContextModel, IconHost iconHost, ILogger logger)
  {
    mySolutionModel = solutionModel;
    myUIContextModel = uiContextModel;
    myViewModel = viewModel;
    myActionManager = actionManager;
    myLogger = logger;
    myIconHost = iconHost;
    myBulbIndicatorContext = viewModel.IndicatorContext;
    myLifetimeDefinition = viewModel.LifetimeDefinition;

    // The subscription uses the same lifetime it terminates, so the handler can end the lifetime
    // at most once. After that, everything bound to it, including data contexts created below, is
    // finished.
    viewModel.OnBeforeExecute.Advise(myLifetimeDefinition.Lifetime, () => myLifetimeDefinition.Terminate());
  }

  private void ExecuteAutoImportAction(List<RdDataConstant> riderDataContext)
  {
    // The data context is scoped to the indicator's lifetime. It becomes invalid once
    // OnBeforeExecute terminates that lifetime.
    var context = Shell.Instance.GetComponent<RiderDataContextFactory>().CreateDataContextFrom(myLifetimeDefinition.Lifetime, riderDataContext);

    var handlers = context.GetAltEnterHandler<PopupIndicatorController>();
    // Throws if the built context has no Alt+Enter handler for the popup indicator controller, so
    // HandleAction is never called on null.
    Assertion.NotNull(handlers, "handlers != null");
    handlers.HandleAction(context);
  }

  private class RiderPopupIndicatorEscapeHandler : EscapeActionHandlerBase
  {
    [NotNull] private readonly RiderPopupIndicator myOwner;

    public RiderPopupIndicatorEscapeHandler([NotNull] RiderPopupIndicator owner, [NotNull] IActionManager actionManager)
      : base(actionManager)
    {
      myOwner = owner;
    }

    /// <summary>
    /// Escape applies only when the data context's text control is the same instance as the
    /// indicator's. Escape pressed in any other editor is left to other handlers.
    /// </summary>
    protected override bool IsAvailable(IDataContext dataContext)
    {
      var textControl = dataContext.GetData(JetBrains.TextControl.DataContext.TextControlDataConstants.TEXT_CONTROL);
      return ReferenceEquals(myOwner.myViewModel.IndicatorContext.TextControl, textControl);
    }

    protected override void Execute(IDataContext dataContext)
    {
      myOwner.myLogger.Verbose($"Ignore action popup model with text = {myOwner.myViewModel.Text}.");
      // The read lock is held for the rest of the method, including the OnCancelPopup call, and
      // released when the method returns.
      using var cookie = ReadLockCookie.Create();
      myOwner.myViewModel.OnCancelPopup(this, EventArgs.Empty);
    }
  }
}
