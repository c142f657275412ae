// Stand-in for the vendor platform's FullPartCatalogSet: the catalog of all the parts (classes) of
// the assemblies the shell has loaded, whatever zones run.
using JetBrains.Application.Environment.RunsProducts;

namespace JetBrains.Application.Environment
{
  [ShellComponent]
  public sealed class FullPartCatalogSet
  {
    public FullPartCatalogSet(ProductConfigurations configurations)
    {
      Configurations = configurations;
    }

    public ProductConfigurations Configurations { get; }
  }
}
