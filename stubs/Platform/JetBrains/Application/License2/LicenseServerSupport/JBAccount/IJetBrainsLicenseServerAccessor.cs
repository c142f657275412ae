// Stand-in for the vendor platform's access to the licence server of the user's account. No
// licence server is here.
namespace JetBrains.Application.License2.LicenseServerSupport.JBAccount
{
  public interface IJetBrainsLicenseServerAccessor
  {
  }
}
