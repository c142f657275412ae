/*
 * Binds the IL viewer manager to the current solution's IL viewer model when the component is
 * created. Visibility flows from the model into a local property, and the manager's code type
 * flows into the model after conversion. Every binding lasts for the component's lifetime.
 */
using JetBrains.Application.Parts;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.ExternalSources.ILViewer;
using JetBrains.Rider.Model;
using JetBrains.Platform.RdFramework.Util;

namespace JetBrains.Rider.Backend.Features.IlViewer;

[SolutionComponent]
public class RiderIlViewerHost
{
  public RiderIlViewerHost(Lifetime lifetime, SolutionModel solutionModel, IlViewerManager ilViewerManager)
  {
    var riderSolution = solutionModel.TryGetCurrentSolution();
    // With no current solution there is no model to bind, so nothing is wired.
    if (riderSolution == null)
    {
      return;
    }

    var ilViewerModel = riderSolution.GetIlViewerModel();

    // The content factory is given this local mirror of the model's IsVisible, not the model
    // property itself.
    var isVisible = new Property<bool>("RiderIlViewerHost.IsVisible");
    ilViewerModel.IsVisible.FlowInto(lifetime, isVisible);
    // Each change to the manager's code type is converted with ToRdIlViewerCodeType before it
    // reaches the model.
    ilViewerManager.CodeType.Select(lifetime, "ilViewerManager.CodeType", 
      ct => ct.ToRdIlViewerCodeType()).FlowInto(lifetime, ilViewerModel.CodeType);
    ilViewerManager.IlViewerContentFactory(lifetime, isVisible);
  }
}
