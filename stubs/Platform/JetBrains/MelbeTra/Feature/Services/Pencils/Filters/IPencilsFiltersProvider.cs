// Stand-in for the vendor platform's IPencilsFiltersProvider: a feature's filters of highlightings.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.Pencils.Filters
{
  public interface IPencilsFiltersProvider
  {
    IEnumerable<IPencilsFilter> GetFilters();
  }
}
