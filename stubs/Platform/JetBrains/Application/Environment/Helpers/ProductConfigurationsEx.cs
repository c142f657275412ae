// Stand-in for the vendor platform's helpers of ProductConfigurations: whether the product runs in
// internal mode, that is with the zone of what only its developers see active.
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment.RunsProducts;

namespace JetBrains.Application.Environment.Helpers
{
  public static class ProductConfigurationsEx
  {
    public static bool IsInternalMode(this ProductConfigurations productConfigurations) =>
      productConfigurations.IsActive(typeof(IInternalVisibilityZone));
  }
}
