// Stand-in for the vendor platform's ITypeRelationsViewer: what shows the dependencies of types that a feature asks for.
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Application.UI.Diagramming;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams.TypeDependencies
{
  public interface ITypeRelationsViewer
  {
    Task<IDiagramDescriptor> ShowTypesDependencies(ICollection<ITypeElement> typeElements, TypeDependenciesOptions options);
  }
}
