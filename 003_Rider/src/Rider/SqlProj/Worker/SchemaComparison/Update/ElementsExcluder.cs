/*
 * Removes the elements the user excluded from a comparison result. The excluded set from the data
 * model's options is expanded recursively to every hierarchical and composing descendant. The
 * flattened list is then removed from the add and change lists in one call each, and from the drop
 * list one element at a time.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;

namespace Rider.SqlProj.Worker.SchemaComparison.Update;

public class ElementsExcluder
{
  public void ExcludeElements(SchemaCompareContext schemaCompareContext)
  {
    var elementsToRemove = CalculateElementsToExclude(schemaCompareContext.DataModel.Options.ExcludedModelElements);
    schemaCompareContext.DataModel.ComparisonResult.RemoveFromAddElementList(elementsToRemove);
    schemaCompareContext.DataModel.ComparisonResult.RemoveFromChangedElementList(elementsToRemove);

    foreach (var excludedElement in elementsToRemove)
    {
      schemaCompareContext.DataModel.ComparisonResult.RemoveFromDropElementList(excludedElement);
    }
  }

  private static ICollection<IModelElement> CalculateElementsToExclude(
    IEnumerable<IModelElement> excludedElements)
  {
    var elementsToExclude = new List<IModelElement>();
    foreach (var excluded in excludedElements)
    {
      ExcludeElementAndItsChildren(excluded, elementsToExclude);
    }

    return elementsToExclude;
  }

  /// <summary>
  /// Depth-first, with the parent added before its children; Union merges the two child sequences
  /// without duplicates between them. For example, an excluded E with children C1 and C2 gives E,
  /// C1 and its descendants, then C2 and its descendants.
  /// </summary>
  private static void ExcludeElementAndItsChildren(IModelElement element,
    ICollection<IModelElement> elementsToExclude)
  {
    elementsToExclude.Add(element);
    foreach (var child in element.GetHierarchicalChildren().Union(element.GetComposingChildren()))
    {
      ExcludeElementAndItsChildren(child, elementsToExclude);
    }
  }
}
