// Stand-in for the vendor platform's build tool detection's view of one project file: the target
// frameworks it names and whether it targets the classic .NET Framework (a project without an SDK does).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Platform.MsBuildHost.Autodetect.Advanced
{
  public sealed class BuildToolProjectInfo
  {
    public BuildToolProjectInfo(bool targetsClassicFramework, IReadOnlyList<TargetFrameworkId> targetFrameworks)
    {
      TargetsClassicFramework = targetsClassicFramework;
      TargetFrameworks = targetFrameworks;
    }

    public bool TargetsClassicFramework { get; }
    public IReadOnlyList<TargetFrameworkId> TargetFrameworks { get; }

    /// <summary>The project file's info, or null where it is missing or not XML.</summary>
    public static BuildToolProjectInfo TryRead(VirtualFileSystemPath projectFile)
    {
      XElement project;
      try { project = XDocument.Load(projectFile.FullPath).Root; }
      catch (System.Exception e) when (e is System.IO.IOException or System.Xml.XmlException) { return null; }
      if (project == null) return null;
      var usesSdk = project.Attribute("Sdk") != null || project.Elements().Any(e => e.Name.LocalName == "Sdk");
      var frameworks = project.Descendants().Where(e => e.Name.LocalName is "TargetFramework" or "TargetFrameworks")
        .SelectMany(e => e.Value.Split(';', System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries))
        .Select(TargetFrameworkId.Create).ToList();
      return new BuildToolProjectInfo(!usesSdk || frameworks.Any(f => f.IsNetFramework), frameworks);
    }
  }
}
