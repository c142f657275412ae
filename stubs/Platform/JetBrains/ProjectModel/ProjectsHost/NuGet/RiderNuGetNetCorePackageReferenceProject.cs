// Stand-in for the vendor platform's NuGet project of a project that keeps its packages in
// PackageReference items of its project file (restored by its build).
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using JetBrains.ProjectModel.NuGet.Common;
using JetBrains.ProjectModel.NuGet.ProjectManagement;
using JetBrains.ProjectModel.NuGet.Shell;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.Util;
using NuGet.Packaging;
using NuGet.Packaging.Core;
using NuGet.ProjectManagement.Projects;
using NuGet.Versioning;

namespace JetBrains.ProjectModel.ProjectsHost.NuGet
{
  /// <summary>
  /// Reports as installed only those PackageReference items of the project file whose written
  /// version parses as a NuGet version; an item with no version, or with one that does not parse,
  /// is left out.
  /// </summary>
  public class RiderNuGetNetCorePackageReferenceProject : BuildIntegratedNuGetProject
  {
    public RiderNuGetNetCorePackageReferenceProject(IProject project, NuGetHost nuGetHost, MsBuildProjectHost projectHost,
      NuGetRestoreOutputPathResolver restoreOutputPathResolver, ILogger logger) : base(NuGetProjectMetadata.Of(project))
    {
      Project = project;
    }

    public IProject Project { get; }

    public virtual NuGetProjectType ProjectType => NuGetProjectType.PackageReference;

    public override Task<IEnumerable<PackageReference>> GetInstalledPackagesAsync(CancellationToken token)
    {
      token.ThrowIfCancellationRequested();
      var references = ReadPackageReferences(Project)
        .Where(r => NuGetVersion.TryParse(r.Version, out _))
        .Select(r => new PackageReference(new PackageIdentity(r.Id, NuGetVersion.Parse(r.Version)), null))
        .ToList();
      return Task.FromResult<IEnumerable<PackageReference>>(references);
    }

    /// <summary>The PackageReference items of the project's file, with their versions as written.</summary>
    public static IEnumerable<(string Id, string Version)> ReadPackageReferences(IProject project) =>
      XDocument.Load(project.ProjectFileLocation.FileAccessPath).Descendants()
        .Where(e => e.Name.LocalName == "PackageReference" && e.Attribute("Include") != null)
        .Select(e => ((string)e.Attribute("Include"), (string)e.Attribute("Version") ?? e.Elements().FirstOrDefault(v => v.Name.LocalName == "Version")?.Value))
        .ToList();

    public override string ToString() => $"NuGet project {Project.Name}";
  }
}
