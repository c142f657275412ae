/*
 * Binds backend text controls to the documents operation model of the current solution. At
 * construction it caches that model and watches text control models, creating a backend control
 * for each model tied to that model's lifetime. It also advises the model's internal state checks
 * to CheckSyncWithFrontEnd and installs DumpBackend as the handler for dump requests.
 * GetTextControlModel maps a control back to its model through the id stored in the control's
 * data.
 */
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.Shared;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.Rider.Model;
using JetBrains.ProjectModel;
using JetBrains.TextControl;
using JetBrains.TextControl.TextControlsManagement;
using JetBrains.Util;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;

namespace JetBrains.Rider.Backend.Features.TextControls
{
  [SolutionComponent]
  public class RiderTextControlHost : TextControlHostBase
  {
    /// <summary>
    /// Set once from the constructor in InitSolutionModel; GetTextControlModel and AdviseModel both
    /// depend on it being assigned first.
    /// </summary>
    private DocumentsOperationModel myDocumentsOperationModel;

    public RiderTextControlHost(Lifetime lifetime, ILogger logger, ITextControlCreator textControlCreator, SolutionModel solutionModel, IShellLocks locks, RunningTextControls runningTextControls, DocumentHostBase documentHost, ISolution solution, SettingsModel protocolSettings, IRiderAssertion riderAssertion)
      : base(lifetime, logger, textControlCreator, locks, runningTextControls, documentHost, solution, protocolSettings, riderAssertion)
    {
      InitSolutionModel(solutionModel, lifetime);
    }

    private void InitSolutionModel(SolutionModel solutionModel, Lifetime componentLifetime)
    {
      myDocumentsOperationModel = solutionModel.GetCurrentSolution().DocumentsOperationModel;

      AdviseModel(componentLifetime);
    }
    
    public override TextControlModel GetTextControlModel(ITextControl textControl)
    {
      var textControlId = textControl.GetData(TextControlModelIdKey);
      // Controls without a stored model id return null; otherwise the model is looked up by the
      // id's document, then by the id itself.
      if (textControlId == null)
        return null;
      
      return myDocumentsOperationModel.Documents[textControlId.DocumentId].TextControls[textControlId];
    }

    void AdviseModel(Lifetime componentLifetime)
    {
      // Each text control model gets a backend control created with that model's own lifetime, and
      // watching stops when the component lifetime ends.
      ViewTextControlModels(componentLifetime, (textControlLifetime, textControlId, textControlModel) => CreateTextControl(textControlId, textControlLifetime, textControlModel));
      
      myDocumentsOperationModel.CheckInternalState.Advise(componentLifetime, this.CheckSyncWithFrontEnd);
      // Set installs DumpBackend as the handler for the dump call, replacing any handler set
      // before.
      myDocumentsOperationModel.DumpBackendTextControls.Set(DumpBackend);
    }
  }
}
