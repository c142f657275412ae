/*
 * Predicate that decides whether a declared element is shown in the structure tree.
 */
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.CodeStructure;

public interface IStructureTreeElementFilter
{
  bool IsVisibleInStructureTree(IDeclaredElement declaredElement);
}
