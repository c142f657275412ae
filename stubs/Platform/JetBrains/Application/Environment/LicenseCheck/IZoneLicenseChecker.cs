// Stand-in for the vendor platform's IZoneLicenseChecker: a licensed entity whose licence decides
// whether the zones of its product may run. The licence check itself is the platform's.
namespace JetBrains.Application.Environment.LicenseCheck
{
  public interface IZoneLicenseChecker
  {
  }
}
