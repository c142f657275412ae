// Stand-in for the vendor platform's IApplicationUrlsProvider: the URLs a web project's application
// listens on (from its launch settings).
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Web.AspRouteTemplates.ApplicationUrls
{
  public interface IApplicationUrlsProvider
  {
    /// <summary>The URLs the project's application listens on, with and without the scheme's default port.</summary>
    (IProject project, IReadOnlyCollection<string> urls, IReadOnlyCollection<string> urlsWithoutDefaultPort) GetApplicationUrls(IProject project);
  }
}
