/*
 * Answers the platform's request to show type relations. It builds a type dependency diagram for
 * the given types, shows it on the diagram host and marks it as coming from backend UI.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Application.UI.Diagramming;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDependencies;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Features.Diagrams.V2;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Diagrams.TypeDiagram
{
  [SolutionComponent]
  public class RiderTypeRelationsViewer : ITypeRelationsViewer
  {
    [NotNull] private readonly DiagramHost myDiagramHost;
    [NotNull] private readonly RiderTypeDependencyDiagramProvider myDiagramProvider;

    public RiderTypeRelationsViewer([NotNull] DiagramHost diagramHost,
      [NotNull] RiderTypeDependencyDiagramProvider diagramProvider)
    {
      myDiagramHost = diagramHost;
      myDiagramProvider = diagramProvider;
    }

    public Task<IDiagramDescriptor> ShowTypesDependencies([NotNull] ICollection<ITypeElement> typeElements,
      [NotNull] TypeDependenciesOptions options)
    {
      myDiagramProvider.BuildTypeDependencyDiagram(typeElements, myDiagramHost.ShowTypeDependencyDiagram,
        RdDiagramCreationSource.BackendUI);
      // The returned task is already complete and holds a null descriptor, so callers get no
      // handle to the diagram that is shown.
      return Task.FromResult(default(IDiagramDescriptor));
    }
  }
}
