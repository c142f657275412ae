// Stand-in for the vendor platform's zones of the running product's activators: those active, with
// the zones a user turned on and without those turned off.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Util;

namespace JetBrains.Application.Environment
{
  public sealed class ProductZones
  {
    private readonly ProductConfigurations myConfigurations;

    public ProductZones(ProductConfigurations configurations) { myConfigurations = configurations; }

    public IEnumerable<ZonePart> ActivatorZones(JetHashSet<ZonePart> turnedOn, JetHashSet<ZonePart> turnedOff) =>
      myConfigurations.RunningZones.Select(zone => ZonePart.Of(zone.ZoneInterfaceType)).Concat(turnedOn).Distinct().Where(zone => !turnedOff.Contains(zone));
  }
}
