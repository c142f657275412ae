// Stand-in for the vendor platform's IWebConfigCache: the web.config data of a project.
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Web.Cache
{
  public interface IWebConfigCache
  {
    /// <summary>The data of the project's web.config, null where it has none.</summary>
    WebConfigData GetData(IProject project);
  }
}
