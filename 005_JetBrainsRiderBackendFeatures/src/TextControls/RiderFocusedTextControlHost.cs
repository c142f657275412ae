/*
 * Connects the base class's focused-editor tracking to the protocol model. At construction it
 * reads the current solution's per-client focused text control map from the documents operation
 * model. It then passes that map to the base class's AdviseFocusEvents.
 */
using JetBrains.Lifetimes;
using JetBrains.RdBackend.Common.Features.TextControls;
using JetBrains.Rider.Model;
using JetBrains.ProjectModel;
using JetBrains.TextControl.TextControlsManagement;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.TextControls
{
  [SolutionComponent]
  public class RiderFocusedTextControlHost : FocusedTextControlHostBase
  {
    public RiderFocusedTextControlHost(RiderTextControlHost textControlHost, TextControlManager textControlManager, SolutionModel solutionModel, Lifetime lifetime, ILogger logger)
      : base(textControlHost, textControlManager, lifetime, logger)
    {
      // Runs after the base constructor has finished, so base state is in place before the map is
      // advised.
      AdviseSolutionModel(solutionModel);
    }

    private void AdviseSolutionModel(SolutionModel solutionModel)
    {
      var currentSolution = solutionModel.GetCurrentSolution();
      var focusedTextControlsPerClient = currentSolution.DocumentsOperationModel.GetRiderFocusesModel().FocusedTextControlsPerClient;

      AdviseFocusEvents(focusedTextControlsPerClient);
    }
  }
}
