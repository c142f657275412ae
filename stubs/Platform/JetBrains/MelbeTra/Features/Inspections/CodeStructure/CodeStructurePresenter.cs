// Stand-in for the vendor platform's CodeStructurePresenter: presents the items of a file structure's tree.
using JetBrains.Application.UI.TreeModels;

namespace JetBrains.MelbeTra.Features.Inspections.CodeStructure
{
  public class CodeStructurePresenter
  {
    /// <summary>Whether the node's parent is the one its value has in the structure (always, in a tree built from the structure).</summary>
    protected virtual bool IsNodeParentNatural(TreeModelNode modelNode, object childValue) => true;
  }
}
