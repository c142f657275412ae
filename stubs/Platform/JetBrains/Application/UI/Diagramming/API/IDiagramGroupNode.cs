// Stand-in for the vendor platform's IDiagramGroupNode: a group of a diagram's graph and what it holds.
using System.Collections.Generic;

namespace JetBrains.Application.UI.Diagramming.API
{
  public interface IDiagramGroupNode : IDiagramGraphElement
  {
    ICollection<IDiagramGraphElement> NestedElements { get; }
  }
}
