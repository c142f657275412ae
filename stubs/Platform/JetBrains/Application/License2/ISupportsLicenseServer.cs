// Stand-in for the vendor platform's ISupportsLicenseServer: a licensed entity that takes licences from a licence server.
namespace JetBrains.Application.License2
{
  public interface ISupportsLicenseServer
  {
  }
}
