// Stand-in for the vendor platform's IRequire: on a zone marker or an activator, the zone that
// must be active; on a zone interface, a zone that comes with it.
namespace JetBrains.Application.BuildScript.Application.Zones
{
  public interface IRequire<out TZone>
  {
  }
}
