// Stand-in for the vendor platform's IZone: the base of the zone interfaces. A zone is a named
// part of the product; components belong to zones and run only where their zones are active.
namespace JetBrains.Application.BuildScript.Application.Zones
{
  public interface IZone
  {
  }
}
