// Stand-in for the vendor platform's MsBuildProjectFileReader: the XML of a project's file.
using System.Xml;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild.Internal
{
  public sealed class MsBuildProjectFileReader
  {
    public MsBuildProjectFileReader(IProjectMark projectMark)
    {
      Document = new XmlDocument();
      Document.Load(projectMark.Location.FullPath);
    }

    public XmlDocument Document { get; }
  }
}
