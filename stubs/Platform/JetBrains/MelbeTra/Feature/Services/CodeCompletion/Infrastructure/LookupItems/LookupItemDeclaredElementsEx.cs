// Stand-in for the vendor platform's helpers of the elements of completion items.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems
{
  public static class LookupItemDeclaredElementsEx
  {
    /// <summary>The elements that the item completes: its preferred one, if any.</summary>
    public static IEnumerable<DeclaredElementInstance> GetAllDeclaredElements(this ILookupItem item) =>
      item is IDeclaredElementLookupItem { PreferredDeclaredElement: { } element } ? new[] { element } : Enumerable.Empty<DeclaredElementInstance>();
  }
}
