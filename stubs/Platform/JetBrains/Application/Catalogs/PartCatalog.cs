// Stand-in for the vendor platform's PartCatalog: the parts (classes) of the assemblies the shell
// has loaded that its running zones allow, read by their attributes.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Environment.RunsProducts;

namespace JetBrains.Application.Catalogs
{
  public sealed class PartCatalog
  {
    private readonly ProductConfigurations myConfigurations;

    public PartCatalog(ProductConfigurations configurations)
    {
      myConfigurations = configurations;
    }

    /// <summary>The parts that carry the attribute or one derived from it.</summary>
    public IEnumerable<PartCatalogType> GetPartsWithAttribute<TAttribute>() =>
      myConfigurations.Types.Where(t => t.IsDefined(typeof(TAttribute), false) && myConfigurations.IsAllowed(t))
        .Select(t => new PartCatalogType(t));
  }
}
