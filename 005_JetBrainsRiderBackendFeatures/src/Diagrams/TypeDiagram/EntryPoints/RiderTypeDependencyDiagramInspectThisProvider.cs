/*
 * Adds one entry to the Inspect This popup, in the Other group with the type-layout icon. Choosing
 * it opens the type dependency diagram for the data context the workflow was created with, and
 * marks the request as coming from that popup. Each call yields exactly one workflow.
 */
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Feature.Services.InspectThis;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram.EntryPoints
{
  [InspectThisProvider(Instantiation.DemandAnyThreadSafe)]
  public class RiderTypeDependencyDiagramInspectThisProvider : IInspectThisProvider
  {
    public IEnumerable<InspectGroupWorkflow> CreateWorkflow(IDataContext dataContext)
    {
      yield return new InspectGroupWorkflow(
        Strings.ShowTypeDependencyDiagramActionText,
        icon: FeaturesEnvironmentThemedIcons.TypeLayoutAlt.Id,
        group: InspectGroup.Other,
        executeAction: () =>
        {
          RiderTypeDependencyDiagramUtil.ShowDiagram(dataContext, RdDiagramCreationSource.InspectThisPopup);
        }
      );
    }
  }
}
