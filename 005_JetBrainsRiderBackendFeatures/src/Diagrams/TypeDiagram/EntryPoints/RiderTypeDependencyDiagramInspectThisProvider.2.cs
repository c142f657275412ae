/*
 * Adds the type dependency diagram as one entry of the Inspect This menu. Choosing the entry opens
 * the diagram for whatever the current data context holds.
 */
using System.Collections.Generic;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram;
using JetBrains.MelbeTra.Feature.Services.Diagrams.ContextMenuItems;
using JetBrains.MelbeTra.Feature.Services.InspectThis;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.Feature.Services.UI.TooltipsWithMenu;
using JetBrains.MelbeTra.Features.Navigation.Resources;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram.EntryPoints
{
  [InspectThisProvider(Instantiation.ContainerAsyncPrimaryThread)]
  public class RiderTypeDependencyDiagramInspectThisProvider : IInspectThisProvider
  {
    public IEnumerable<InspectGroupWorkflow> CreateWorkflow(IDataContext dataContext)
    {
      // The lambda captures the data context and calls ShowDiagram only when the user picks the
      // entry. ShowDiagram then returns without showing anything if there is no selection. The
      // null argument, the Other group, 64 and the themed icon id go to InspectGroupWorkflow as
      // they stand.
      yield return new InspectGroupWorkflow(Strings.ShowTypeDependencyDiagramActionText,
                                            null,
                                            InspectGroup.Other,
                                            () => RiderTypeDependencyDiagramUtil.ShowDiagram(dataContext),
                                            64,
                                            FeaturesEnvironmentThemedIcons.TypeLayoutAlt.Id);
    }
  }
}
