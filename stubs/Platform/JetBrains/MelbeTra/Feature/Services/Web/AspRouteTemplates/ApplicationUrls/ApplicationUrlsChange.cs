// Stand-in for the vendor platform's ApplicationUrlsChange: the change that the application URLs'
// providers report to the change manager.

namespace JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.ApplicationUrls
{
  public sealed class ApplicationUrlsChange
  {
  }
}
