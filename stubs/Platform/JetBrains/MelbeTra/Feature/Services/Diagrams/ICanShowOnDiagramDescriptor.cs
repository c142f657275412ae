// Stand-in for the vendor platform's ICanShowOnDiagramDescriptor: a tree of results (a type hierarchy, ...) whose
// types can be shown on a type-dependency diagram.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Diagrams
{
  public interface ICanShowOnDiagramDescriptor
  {
    IEnumerable<ITypeElement> GetTypeElementsForDiagram();
  }
}
