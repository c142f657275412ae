// Stand-in for the vendor platform's ZoneUserPreferenceChecker: the running product's zones, and the
// zones of installed products that the user may turn on or off (none here, where no product is
// installed beside the backend).
using System.Collections.Generic;
using JetBrains.Application.Environment.RunsProducts;

namespace JetBrains.Application.Environment
{
  [ShellComponent]
  public class ZoneUserPreferenceChecker
  {
    public ZoneUserPreferenceChecker(ProductConfigurations configurations) { Zones = new ProductZones(configurations); }

    public ProductZones Zones { get; }

    public IReadOnlyList<CheckableZone> CheckableZones { get; } = new List<CheckableZone>();
  }
}
