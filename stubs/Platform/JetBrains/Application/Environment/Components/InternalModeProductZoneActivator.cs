// Stand-in for the vendor platform's activator of the internal mode: whether the product runs in
// internal mode, with the zone of what only its developers see active.
using JetBrains.Application.Environment.Helpers;
using JetBrains.Application.Environment.RunsProducts;

namespace JetBrains.Application.Environment.Components
{
  [ShellComponent]
  public class InternalModeProductZoneActivator
  {
    private readonly ProductConfigurations myProductConfigurations;

    public InternalModeProductZoneActivator(ProductConfigurations productConfigurations)
    {
      myProductConfigurations = productConfigurations;
    }

    public bool IsInternal() => myProductConfigurations.IsInternalMode();
  }
}
