// Stand-in for the vendor platform's MsBuildProjectReader: what a solution file needs to know of
// MSBuild project files: their names, ids (the ProjectGuid a file declares, else a new one) and
// project-type GUIDs (of an SDK-style project, else of the project file's language).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Application;
using JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.ProjectTemplates.MsBuild
{
  [ShellComponent]
  public class MsBuildProjectReader
  {
    private static readonly Dictionary<string, Guid> ourLanguageTypes = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase)
    {
      ["csproj"] = new Guid("FAE04EC0-301F-11D3-BF4B-00C04F79EFBC"),
      ["vbproj"] = new Guid("F184B08F-C81C-45F6-A57F-5ABD9991F28F"),
      ["fsproj"] = new Guid("F2A71F9B-5D33-465A-A702-920D77279786")
    };
    private static readonly Guid ourSdkStyleCSharp = new Guid("9A19103F-16F7-4668-BE54-9A1E7A4F7556");

    public IReadOnlyList<ProjectDefinitionDescriptor> ReadProjectDefinitionDescriptors(IEnumerable<VirtualFileSystemPath> projectFiles, ILogger logger = null)
    {
      var result = new List<ProjectDefinitionDescriptor>();
      foreach (var file in projectFiles)
      {
        var root = XDocument.Load(file.FileAccessPath).Root!;
        var sdkStyle = root.Attribute("Sdk") != null;
        var declared = root.Descendants().FirstOrDefault(e => e.Name.LocalName == "ProjectGuid")?.Value;
        var guid = Guid.TryParse(declared, out var parsed) ? parsed : Guid.NewGuid();
        var extension = file.ToNativeFileSystemPath().ExtensionNoDot;
        var type = sdkStyle && extension.Equals("csproj", StringComparison.OrdinalIgnoreCase) ? ourSdkStyleCSharp
          : ourLanguageTypes.TryGetValue(extension, out var language) ? language : ourSdkStyleCSharp;
        result.Add(new ProjectDefinitionDescriptor(file.ToNativeFileSystemPath().NameWithoutExtension, file, guid, type));
      }
      return result;
    }
  }
}
