// Stand-in for the vendor platform's IISProjectReader: the IIS settings of a web project's file.
using System.Xml.Linq;
using JetBrains.ProjectModel.ProjectsHost;

namespace JetBrains.MelbeTra.Psi.IisConfiguration
{
  public sealed class IISProjectReader
  {
    private readonly IProjectMark myProjectMark;

    public IISProjectReader(IProjectMark projectMark) { myProjectMark = projectMark; }

    /// <summary>The project's IIS URL, the local URL of its development server's port where it names none; null without a project file.</summary>
    public string GetIISUrl()
    {
      if (!myProjectMark.Location.ExistsFile) return null;
      var document = XDocument.Load(myProjectMark.Location.FileAccessPath);
      return WebProjectPropertyUtils.GetIISUrlOrDefault(WebProjectPropertyUtils.GetIISUrl(document), WebProjectPropertyUtils.GetDevelopmentServerPort(document));
    }
  }
}
