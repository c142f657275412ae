// Stand-in for the vendor platform's TargetFrameworkIdInProjectFile: what a project file itself says
// of its project's SDK.
using System.Linq;
using System.Xml.Linq;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.TargetFrameworks
{
  [SolutionComponent]
  public class TargetFrameworkIdInProjectFile
  {
    /// <summary>Whether the project file names the web SDK (Microsoft.NET.Sdk.Web) as its SDK.</summary>
    public bool IsMicrosoftNetSdkWebProject(VirtualFileSystemPath projectFile)
    {
      if (!projectFile.ExistsFile) return false;
      var root = XDocument.Load(projectFile.FullPath).Root!;
      return root.DescendantsAndSelf().SelectMany(e => e.Attributes("Sdk").Concat(e.Name.LocalName == "Sdk" ? e.Attributes("Name") : Enumerable.Empty<XAttribute>()))
        .Any(a => a.Value.Split(';').Any(sdk => sdk.Trim().StartsWith("Microsoft.NET.Sdk.Web", System.StringComparison.OrdinalIgnoreCase)));
    }
  }
}
