// Stand-in for the vendor build system's ProductsToDeploy: the products that this build chain
// deploys, by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Application.Deploy
{
  public sealed class ProductsToDeploy
  {
    public ProductsToDeploy(IEnumerable<string> products) => Products = products.ToList();

    public IReadOnlyList<string> Products { get; }

    public bool HasRider() => Products.Contains("Rider", StringComparer.OrdinalIgnoreCase);
  }
}
