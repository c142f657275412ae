// Stand-in for the vendor platform's project: a project of the solution, read from its project file
// through MSBuild's evaluation, with one configuration per target framework (each evaluated for
// that framework when the project targets several).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.CSharp;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.ProjectModel.Properties.VB;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Impl
{
  public sealed class ProjectImpl : IProject
  {
    /// <summary>The properties that the project model itself reads, besides those the shell's components request.</summary>
    private static readonly string[] OurProperties =
      { "TargetFramework", "TargetFrameworks", "OutputType", "AssemblyName", "TargetPath", "StartupObject", "UsingMicrosoftNETSdkWeb", "RunCommand", "RunArguments", "RunWorkingDirectory", "UseWPF", "UseMaui", "UseWinUI" };

    private readonly ISolution mySolution;
    private readonly bool mySdkStyle;
    private readonly Dictionary<TargetFrameworkId, IManagedProjectConfiguration> myConfigurations = new Dictionary<TargetFrameworkId, IManagedProjectConfiguration>();

    public ProjectImpl(ISolution solution, VirtualFileSystemPath projectFile, Guid guid, IEnumerable<string> requestedProperties)
    {
      mySolution = solution;
      ProjectFileLocation = projectFile;
      Guid = guid;
      var file = projectFile.ToNativeFileSystemPath();
      Name = file.NameWithoutExtension;
      Mark = new ProjectsHost.Impl.ProjectMark(Name, projectFile, guid);
      var root = XDocument.Load(file.FullPath).Root!;
      mySdkStyle = root.Attribute("Sdk") != null || root.Elements().Any(e => e.Name.LocalName == "Sdk" || e.Name.LocalName == "Import" && e.Attribute("Sdk") != null);

      var properties = OurProperties.Concat(requestedProperties).ToList();
      var evaluation = MsBuildEvaluation.Evaluate(file, properties, new[] { "PackageReference", "ProjectReference", "ProjectCapability" }, new Dictionary<string, string>());
      PackageReferences = evaluation.Items.TryGetValue("PackageReference", out var packages) ? packages : new List<string>();
      ProjectReferences = evaluation.Items.TryGetValue("ProjectReference", out var references) ? references : new List<string>();
      var frameworks = (evaluation.Properties.GetValueOrDefault("TargetFrameworks") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
      if (frameworks.Length == 0)
      {
        var framework = evaluation.Properties.GetValueOrDefault("TargetFramework");
        if (!string.IsNullOrEmpty(framework)) Add(TargetFrameworkId.Create(framework), evaluation);
      }
      else
        foreach (var framework in frameworks)
          Add(TargetFrameworkId.Create(framework), MsBuildEvaluation.Evaluate(file, properties, new[] { "ProjectCapability" }, new Dictionary<string, string> { ["TargetFramework"] = framework }));

      TargetFrameworkIds = myConfigurations.Keys.ToList();
      var kind = mySdkStyle ? ProjectKind.DOTNET_SDK_STYLE : ProjectKind.REGULAR_PROJECT;
      ProjectProperties = file.ExtensionNoDot.ToLowerInvariant() switch
      {
        "csproj" => new CSharpProjectProperties(kind, myConfigurations.Values),
        "vbproj" => new VBProjectProperties(kind, myConfigurations.Values),
        _ => new UnknownProjectProperties(kind, myConfigurations.Values)
      };
    }

    private void Add(TargetFrameworkId framework, MsBuildEvaluation evaluation) =>
      myConfigurations[framework] = new ManagedProjectConfiguration(framework, new PropertiesCollection(evaluation.Properties.ToDictionary(p => p.Key, p => p.Value)),
        new HashSet<string>(evaluation.Items.GetValueOrDefault("ProjectCapability") ?? new List<string>(), StringComparer.OrdinalIgnoreCase));

    public string Name { get; }
    /// <summary>The project's mark in the solution's structure.</summary>
    public IProjectMark Mark { get; }
    public Guid Guid { get; }
    /// <summary>A shared project (.shproj) is not loaded by the stand-in, so none is.</summary>
    public bool IsSharedProject() => false;
    public VirtualFileSystemPath ProjectFileLocation { get; }
    public VirtualFileSystemPath Location => ProjectFileLocation.Parent;
    public IReadOnlyList<TargetFrameworkId> TargetFrameworkIds { get; }
    public IProjectProperties ProjectProperties { get; }
    /// <summary>The packages that the project references.</summary>
    public IReadOnlyList<string> PackageReferences { get; }
    /// <summary>The project files that the project references, as its project file writes them.</summary>
    public IReadOnlyList<string> ProjectReferences { get; }

    public bool IsDotNetCoreProject() => mySdkStyle;
    public ISolution GetSolution() => mySolution;
    public JetBrains.Application.Threading.IShellLocks Locks => mySolution.Locks;
    public IProject GetProject() => this;
    public bool IsValid() => !mySolution.GetSolutionLifetimes().UntilSolutionCloseLifetime.IsNotAlive;

    public VirtualFileSystemPath GetOutputFilePath(TargetFrameworkId targetFrameworkId)
    {
      var path = myConfigurations.GetValueOrDefault(targetFrameworkId)?.PropertiesCollection.GetReadOnlyValueSafe("TargetPath");
      return path == null ? VirtualFileSystemPath.GetEmptyPathFor(ProjectFileLocation.InteractionContext) : VirtualFileSystemPath.Parse(path, ProjectFileLocation.InteractionContext);
    }

    public override string ToString() => $"Project {Name} ({ProjectFileLocation})";
  }
}
