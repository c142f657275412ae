/*
 * Implements ITypeRelationsViewer by building a dependency diagram for the given type elements and
 * showing it through DiagramHost.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.UI.Diagramming;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Diagrams.V2;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDependencies;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram
{
  [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
  public class RiderTypeRelationsViewer : ITypeRelationsViewer
  {
    private readonly DiagramHost myDiagramHost;
    private readonly RiderTypeDependencyDiagramProvider myDiagramProvider;

    public RiderTypeRelationsViewer(DiagramHost diagramHost, RiderTypeDependencyDiagramProvider diagramProvider)
    {
      myDiagramHost = diagramHost;
      myDiagramProvider = diagramProvider;
    }

    public Task<IDiagramDescriptor> ShowTypesDependencies([NotNull] ICollection<ITypeElement> typeElements, [NotNull] TypeDependenciesOptions ions)
    {
      // The creation source is always QuickSearch here, and the options argument is not read.
      myDiagramProvider.BuildTypeDependencyDiagram(typeElements, myDiagramHost.ShowTypeDependencyDiagram, RdDiagramCreationSource.QuickSearch);
      // The returned task is already completed with a null descriptor, so callers get no handle on
      // the diagram.
      return Task.FromResult<IDiagramDescriptor>(null);
    }
  }
}
