// Stand-in for the vendor platform's ShellPartCatalogSet: the catalog of the parts (classes) of
// the assemblies the shell has loaded, with the zones that decide which of them may run.
using JetBrains.Application.Environment.RunsProducts;

namespace JetBrains.Application.Environment
{
  public sealed class ShellPartCatalogSet
  {
    public ShellPartCatalogSet(ProductConfigurations configurations)
    {
      Configurations = configurations;
    }

    public ProductConfigurations Configurations { get; }
  }
}
