// Stand-in for the vendor platform's cache of web.config data: reads the web.config beside the project
// file when asked.
using System.IO;
using System.Xml.Linq;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Web.Cache
{
  [SolutionComponent]
  public class WebConfigCache : IWebConfigCache
  {
    public WebConfigData GetData(IProject project)
    {
      var file = project.Location.Combine("web.config");
      return File.Exists(file.FullPath) ? new WebConfigData(XDocument.Load(file.FullPath)) : null;
    }
  }
}
