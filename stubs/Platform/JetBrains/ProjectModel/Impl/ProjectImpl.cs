// Stand-in for the vendor platform's project: a project of the solution, read from its project
// file. Its files (file items, wildcards expanded; an SDK-style SQL project builds every .sql file
// below it but those in bin and obj, as its SDK does), project references and SQLCMD variables
// are read from the file as written; the properties of a .NET project come from MSBuild's
// evaluation, with one configuration per target framework (each evaluated for that framework when
// the project targets several), while a SQL project keeps the last value of each property it
// writes (its SDK may be missing here). Reading it anew tells what changed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.CSharp;
using JetBrains.ProjectModel.Properties.Managed;
using JetBrains.ProjectModel.Properties.Sqlproj;
using JetBrains.ProjectModel.Properties.VB;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Impl
{
  public sealed class ProjectImpl : IProject
  {
    /// <summary>The properties that the project model itself reads, besides those the shell's components request.</summary>
    private static readonly string[] OurProperties =
      { "TargetFramework", "TargetFrameworks", "TargetFrameworkVersion", "TargetFrameworkIdentifier", "OutputType", "AssemblyName", "TargetPath", "StartupObject", "UsingMicrosoftNETSdkWeb", "RunCommand", "RunArguments", "RunWorkingDirectory", "UseWPF", "UseMaui", "UseWinUI", "ProjectTypeGuids", "RootNamespace", "Configuration", "Optimize", "DebugSymbols", "TargetPlatformIdentifier", "Platform" };

    // The items of files: the common ones, and those that the Android SDK makes available to its projects.
    private static readonly string[] ourFileItemTypes = { "Build", "Compile", "None", "Content", "PreDeploy", "PostDeploy", "EmbeddedResource",
      "AndroidAsset", "AndroidResource", "AndroidJavaLibrary", "AndroidAarLibrary" };
    private static readonly string[] ourNotMetadata = { "Include", "Exclude", "Remove", "Update", "Condition" };
    private readonly ISolution mySolution;
    private string mySdk;
    private readonly List<string> myRequestedProperties;
    private readonly Dictionary<VirtualFileSystemPath, ProjectFileImpl> myFiles = new Dictionary<VirtualFileSystemPath, ProjectFileImpl>();

    public ProjectImpl(ISolution solution, IProjectMark projectMark) : this(solution, projectMark, Array.Empty<string>()) { }

    public ProjectImpl(ISolution solution, VirtualFileSystemPath projectFile, Guid guid, IEnumerable<string> requestedProperties)
      : this(solution, new ProjectsHost.Impl.ProjectMark(projectFile.ToNativeFileSystemPath().NameWithoutExtension, projectFile, guid), requestedProperties) { }

    public ProjectImpl(ISolution solution, IProjectMark projectMark, IEnumerable<string> requestedProperties)
    {
      mySolution = solution;
      ProjectMark = projectMark;
      myRequestedProperties = OurProperties.Concat(requestedProperties).Distinct().ToList();
      ProjectFile = new ProjectFileImpl(this, projectMark.Location, BuildAction.NONE, new Dictionary<string, string>());
      Load();
    }

    public IProjectMark ProjectMark { get; }
    /// <summary>The project's mark in the solution's structure.</summary>
    public IProjectMark Mark => ProjectMark;
    public string Name => ProjectMark.Name;
    public Guid Guid => ProjectMark.Guid;
    public VirtualFileSystemPath ProjectFileLocation => ProjectMark.Location;
    public VirtualFileSystemPath Location => ProjectMark.Location.Parent;
    public IProjectFile ProjectFile { get; }
    public IProjectProperties ProjectProperties { get; private set; }
    public IReadOnlyList<TargetFrameworkId> TargetFrameworkIds { get; private set; }
    public bool IsSdkStyle { get; private set; }
    /// <summary>The packages that the project references.</summary>
    public IReadOnlyList<string> PackageReferences { get; private set; } = Array.Empty<string>();
    /// <summary>The project files that the project's ProjectReference items name.</summary>
    public IReadOnlyList<VirtualFileSystemPath> ProjectReferences { get; private set; } = Array.Empty<VirtualFileSystemPath>();
    /// <summary>The version (or range) that the project asks for of each package it references, null where it names none.</summary>
    public IReadOnlyDictionary<string, string> PackageReferenceVersions { get; private set; } = new Dictionary<string, string>();
    /// <summary>The project as the MSBuild host tells its listeners of it: one part, the items and properties as written.</summary>
    public MsBuildProject MsBuildProject { get; private set; }
    /// <summary>The references that a references builder of the projects host built for the project, null where none applies.</summary>
    public Update.IProjectReferencesDescriptor ReferencesDescriptor { get; set; }

    public ISolution GetSolution() => mySolution;
    public JetBrains.Application.Threading.IShellLocks Locks => mySolution.Locks;
    public IProject GetProject() => this;
    public bool IsValid() => !mySolution.GetSolutionLifetimes().UntilSolutionCloseLifetime.IsNotAlive;
    public bool IsDotNetCoreProject() => IsSdkStyle;
    /// <summary>A shared project (.shproj) is not loaded by the stand-in, so none is.</summary>

    public VirtualFileSystemPath GetOutputFilePath(TargetFrameworkId targetFrameworkId)
    {
      var path = ProjectProperties.ActiveConfigurations.TryGetConfiguration(targetFrameworkId)?.PropertiesCollection.GetReadOnlyValueSafe("TargetPath");
      return path == null ? VirtualFileSystemPath.GetEmptyPathFor(ProjectFileLocation.InteractionContext) : VirtualFileSystemPath.Parse(path, ProjectFileLocation.InteractionContext);
    }

    public IEnumerable<IProjectFile> GetAllProjectFiles()
    {
      lock (myFiles) return myFiles.Values.ToList();
    }

    public IEnumerable<IProjectItem> FindProjectItemsByLocation(VirtualFileSystemPath location)
    {
      lock (myFiles) return myFiles.TryGetValue(location, out var file) ? new IProjectItem[] { file } : Array.Empty<IProjectItem>();
    }

    /// <summary>Adds a file of the project with the build action; null if the project has it already.</summary>
    public ProjectFileImpl AddFile(VirtualFileSystemPath location, BuildAction buildAction)
    {
      lock (myFiles)
      {
        if (myFiles.ContainsKey(location)) return null;
        return myFiles[location] = new ProjectFileImpl(this, location, buildAction, new Dictionary<string, string>());
      }
    }

    public bool RemoveFile(IProjectFile file)
    {
      lock (myFiles) return myFiles.Remove(file.Location);
    }

    /// <summary>Reads the project file; the change names what differs from what was read before.</summary>
    public ProjectModelChange Load()
    {
      var root = XDocument.Load(ProjectFileLocation.FileAccessPath).Root ?? throw new InvalidDataException("The project file is empty");
      mySdk = (string)root.Attribute("Sdk") ?? root.Elements().FirstOrDefault(e => e.Name.LocalName == "Sdk")?.Attribute("Name")?.Value;
      IsSdkStyle = root.Attribute("Sdk") != null || root.Elements().Any(e => e.Name.LocalName == "Sdk" || e.Name.LocalName == "Import" && e.Attribute("Sdk") != null);
      var written = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      // Every property element of a top-level PropertyGroup is taken as its raw text, whatever the
      // Condition on it or on its group, with $(...) references left unexpanded and imported files
      // unread. MSBuild's evaluation honors those conditions, expands the references and reads the
      // imports.
      foreach (var property in root.Elements().Where(e => e.Name.LocalName == "PropertyGroup").SelectMany(g => g.Elements()))
        written[property.Name.LocalName] = property.Value;
      // Only item elements directly under a top-level ItemGroup are seen, and their Condition is
      // ignored, so items in a Choose block or an imported file are missed. MSBuild evaluation
      // keeps a conditional item only when its condition holds, and it also takes items from
      // Choose blocks and imports.
      var items = root.Elements().Where(e => e.Name.LocalName == "ItemGroup").SelectMany(g => g.Elements()).ToList();
      var isSql = ProjectMark.TypeGuid == ProjectTypesGuid.SqlServerDatabaseProject;
      MsBuildProject = new MsBuildProject(ProjectMark, new[] { new JetBrains.Platform.MsBuildHost.ProjectModel.MsBuildProjectPart(items.Where(i => i.Attribute("Include") != null)
        .Select(i => new JetBrains.Platform.MsBuildHost.ProjectModel.MsBuildProjectItem(new JetBrains.Platform.MsBuildHost.Models.RdProjectItem(i.Name.LocalName, i.Attribute("Include")!.Value,
          Metadata(i).Select(m => new JetBrains.Platform.MsBuildHost.Models.RdItemMetadata(m.Key, m.Value)).ToList()))).ToList()) { Properties = written } });
      ProjectReferences = items.Where(i => i.Name.LocalName == "ProjectReference").SelectMany(i => Expand(Location.FullPath, i.Attribute("Include")?.Value)).ToList();

      // The project's type GUIDs are those its ProjectTypeGuids property names, else that of its file's type.
      var typeGuids = (written.GetValueOrDefault("ProjectTypeGuids") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
        .Select(g => Guid.TryParse(g, out var guid) ? guid : Guid.Empty).Where(g => g != Guid.Empty).DefaultIfEmpty(ProjectMark.TypeGuid).ToList();
      var oldProperties = ProjectProperties;
      ProjectProperties = isSql ? ReadSqlProperties(written, items, typeGuids) : EvaluateProperties(typeGuids);
      TargetFrameworkIds = ProjectProperties.GetActiveConfigurations().Select(c => c.TargetFrameworkId).ToList();
      var changeType = oldProperties == null || !PropertiesEqual(oldProperties, ProjectProperties) ? ProjectModelChangeType.PROPERTIES : ProjectModelChangeType.NONE;
      return UpdateFiles(ReadFiles(items, isSql && IsSdkStyle), new ProjectModelChange(this, changeType));
    }

    private IProjectProperties EvaluateProperties(List<Guid> typeGuids)
    {
      var file = ProjectFileLocation.ToNativeFileSystemPath();
      var configurations = new List<IProjectConfiguration>();
      var evaluation = MsBuildEvaluation.Evaluate(file, myRequestedProperties, new[] { "PackageReference", "ProjectCapability" }, new Dictionary<string, string>());
      PackageReferences = evaluation.Items.TryGetValue("PackageReference", out var packages) ? packages : new List<string>();
      PackageReferenceVersions = (evaluation.ItemMetadata.GetValueOrDefault("PackageReference") ?? new List<IReadOnlyDictionary<string, string>>())
        .GroupBy(item => item.GetValueOrDefault("Identity") ?? "", StringComparer.OrdinalIgnoreCase)
        .ToDictionary(group => group.Key, group => group.Last().GetValueOrDefault("Version"), StringComparer.OrdinalIgnoreCase);
      var frameworks = (evaluation.Properties.GetValueOrDefault("TargetFrameworks") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
      if (frameworks.Length == 0)
      {
        // A project of the classic format names its framework by its version (and identifier) alone.
        var framework = evaluation.Properties.GetValueOrDefault("TargetFramework");
        var version = evaluation.Properties.GetValueOrDefault("TargetFrameworkVersion");
        if (string.IsNullOrEmpty(framework) && !string.IsNullOrEmpty(version))
          framework = (evaluation.Properties.GetValueOrDefault("TargetFrameworkIdentifier") is { Length: > 0 } identifier ? identifier : ".NETFramework") + ",Version=" + version;
        // A project that names no framework (an installer's, say) builds for any.
        configurations.Add(Configuration(string.IsNullOrEmpty(framework) ? TargetFrameworkId.Create(global::NuGet.Frameworks.NuGetFramework.AnyFramework) : TargetFrameworkId.Create(framework), evaluation));
      }
      else
        foreach (var framework in frameworks)
          configurations.Add(Configuration(TargetFrameworkId.Create(framework),
            MsBuildEvaluation.Evaluate(file, myRequestedProperties, new[] { "ProjectCapability" }, new Dictionary<string, string> { ["TargetFramework"] = framework })));

      var kind = IsSdkStyle ? ProjectKind.DOTNET_SDK_STYLE : ProjectKind.REGULAR_PROJECT;
      var platform = mySdk == null ? null : new DotNetCorePlatform(mySdk);
      return file.ExtensionNoDot.ToLowerInvariant() switch
      {
        "csproj" => new CSharpProjectProperties(kind, configurations) { ProjectTypeGuids = typeGuids, DotNetCorePlatform = platform },
        "vbproj" => new VBProjectProperties(kind, configurations) { ProjectTypeGuids = typeGuids, DotNetCorePlatform = platform },
        "fsproj" => new UnknownProjectProperties(kind, configurations, ProjectLanguage.FSHARP) { ProjectTypeGuids = typeGuids, DotNetCorePlatform = platform },
        _ => new UnknownProjectProperties(kind, configurations) { ProjectTypeGuids = typeGuids, DotNetCorePlatform = platform }
      };
    }

    private static IProjectConfiguration Configuration(TargetFrameworkId framework, MsBuildEvaluation evaluation) =>
      new ManagedProjectConfiguration(framework, new PropertiesCollection(evaluation.Properties),
        new HashSet<string>(evaluation.Items.GetValueOrDefault("ProjectCapability") ?? new List<string>(), StringComparer.OrdinalIgnoreCase));

    private IProjectProperties ReadSqlProperties(Dictionary<string, string> written, List<XElement> items, List<Guid> typeGuids)
    {
      var frameworks = (written.GetValueOrDefault("TargetFramework") ?? written.GetValueOrDefault("TargetFrameworks") ?? "")
        .Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
      if (frameworks.Count == 0 && written.TryGetValue("TargetFrameworkVersion", out var version))
        frameworks.Add(".NETFramework,Version=" + version);
      // The SQL project SDK builds for netstandard2.1 unless the project names a framework.
      if (frameworks.Count == 0 && IsSdkStyle)
        frameworks.Add("netstandard2.1");
      var configuration = new SqlConfiguration(frameworks.Select(TargetFrameworkId.Create).FirstOrDefault() ?? TargetFrameworkId.Create(""), new PropertiesCollection(written),
        items.Where(i => i.Name.LocalName == "SqlCmdVariable" && i.Attribute("Include") != null)
          .Select(i => new SqlCmdVariable(i.Attribute("Include")!.Value, Metadata(i).GetValueOrDefault("DefaultValue"))).ToList());
      // Its language is that of its SQL CLR code, C# unless its TargetLanguage says VB.
      var language = string.Equals(written.GetValueOrDefault("TargetLanguage"), "VB", StringComparison.OrdinalIgnoreCase) ? ProjectLanguage.VBASIC : ProjectLanguage.CSHARP;
      return new SqlProperties(IsSdkStyle ? ProjectKind.DOTNET_SDK_STYLE : ProjectKind.REGULAR_PROJECT, configuration, language) { ProjectTypeGuids = typeGuids };
    }

    private Dictionary<VirtualFileSystemPath, (BuildAction action, Dictionary<string, string> metadata)> ReadFiles(List<XElement> items, bool sqlSdkItems)
    {
      var folder = Location.FullPath;
      var files = new Dictionary<VirtualFileSystemPath, (BuildAction, Dictionary<string, string>)>();
      if (sqlSdkItems)
        foreach (var path in Expand(folder, "**/*.sql"))
          files[path] = (BuildAction.BUILD, new Dictionary<string, string>());
      // The Exclude attribute is never applied here, and an item with only an Update attribute
      // adds nothing. MSBuild, by contrast, leaves excluded paths out of the Include and uses
      // Update to change the metadata of matching items. A path named by several items keeps a
      // single file, with the last item's type and metadata winning, while MSBuild keeps an item
      // for each.
      foreach (var item in items.Where(i => ourFileItemTypes.Contains(i.Name.LocalName)))
      {
        var action = BuildAction.GetOrCreate(item.Name.LocalName);
        foreach (var path in Expand(folder, item.Attribute("Remove")?.Value))
          if (files.TryGetValue(path, out var existing) && existing.Item1 == action) files.Remove(path);
        foreach (var path in Expand(folder, item.Attribute("Include")?.Value))
          files[path] = (action, Metadata(item));
      }
      return files;
    }

    private ProjectModelChange UpdateFiles(Dictionary<VirtualFileSystemPath, (BuildAction action, Dictionary<string, string> metadata)> files, ProjectModelChange change)
    {
      lock (myFiles)
      {
        foreach (var removed in myFiles.Keys.Where(path => !files.ContainsKey(path)).ToList())
        {
          change.AddChild(new ProjectItemChange(myFiles[removed], ProjectModelChangeType.REMOVED));
          myFiles.Remove(removed);
        }
        foreach (var (path, (action, metadata)) in files)
        {
          if (!myFiles.TryGetValue(path, out var file))
          {
            myFiles[path] = file = new ProjectFileImpl(this, path, action, metadata);
            change.AddChild(new ProjectItemChange(file, ProjectModelChangeType.ADDED));
          }
          else if (file.Update(action, metadata))
            change.AddChild(new ProjectItemChange(file, ProjectModelChangeType.PROPERTIES));
        }
      }
      return change;
    }

    private IEnumerable<VirtualFileSystemPath> Expand(string folder, string includes)
    {
      foreach (var include in (includes ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
      {
        // Property references such as $(...) and item references such as @(...) in an Include are
        // taken literally here, whereas MSBuild expands them before it matches any files.
        var relative = include.Replace('\\', '/');
        if (!relative.Contains('*'))
        {
          yield return VirtualFileSystemPath.Parse(Path.GetFullPath(Path.Combine(folder, relative)), ProjectFileLocation.InteractionContext);
          continue;
        }
        var slash = relative.IndexOf('*') is var star and > 0 ? relative.LastIndexOf('/', star) : -1;
        var baseFolder = Path.GetFullPath(Path.Combine(folder, slash < 0 ? "" : relative.Substring(0, slash)));
        var pattern = relative.Substring(slash + 1);
        var recursive = pattern.StartsWith("**/");
        if (!Directory.Exists(baseFolder)) continue;
        foreach (var file in Directory.EnumerateFiles(baseFolder, recursive ? pattern.Substring(3) : pattern, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
        {
          var below = Path.GetRelativePath(folder, file).Replace('\\', '/');
          // Files under bin/ or obj/ of the project folder are skipped for every wildcard here.
          // MSBuild itself expands a wildcard written in an Include into those folders as well,
          // and only the default items of an SDK leave them out.
          if (below.StartsWith("bin/") || below.StartsWith("obj/")) continue;
          yield return VirtualFileSystemPath.Parse(file, ProjectFileLocation.InteractionContext);
        }
      }
    }

    private static Dictionary<string, string> Metadata(XElement item)
    {
      var metadata = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      foreach (var attribute in item.Attributes().Where(a => !ourNotMetadata.Contains(a.Name.LocalName)))
        metadata[attribute.Name.LocalName] = attribute.Value;
      foreach (var element in item.Elements())
        metadata[element.Name.LocalName] = element.Value;
      return metadata;
    }

    private static bool PropertiesEqual(IProjectProperties a, IProjectProperties b)
    {
      var first = a.GetActiveConfigurations().ToList();
      var second = b.GetActiveConfigurations().ToList();
      return first.Count == second.Count && first.Zip(second).All(pair =>
        Equals(pair.First.TargetFrameworkId, pair.Second.TargetFrameworkId) && ProjectFileImpl.SameEntries(pair.First.PropertiesCollection, pair.Second.PropertiesCollection)
        && (pair.First as ISqlProjectConfiguration)?.Variables.Select(v => (v.Name, v.DefaultValue)).SequenceEqual(((ISqlProjectConfiguration)pair.Second).Variables.Select(v => (v.Name, v.DefaultValue))) != false);
    }

    public override string ToString() => $"Project {Name} ({ProjectFileLocation})";

    private sealed class SqlConfiguration : ISqlProjectConfiguration
    {
      public SqlConfiguration(TargetFrameworkId targetFrameworkId, IPropertiesCollection properties, IReadOnlyCollection<SqlCmdVariable> variables)
      {
        TargetFrameworkId = targetFrameworkId;
        PropertiesCollection = properties;
        Variables = variables;
      }

      public TargetFrameworkId TargetFrameworkId { get; }
      public IPropertiesCollection PropertiesCollection { get; }
      public IReadOnlyCollection<SqlCmdVariable> Variables { get; }
    }

    private sealed class SqlProperties : ProjectPropertiesBase, ISqlProjectProperties
    {
      private readonly SqlConfiguration myConfiguration;

      public SqlProperties(ProjectKind kind, SqlConfiguration configuration, ProjectLanguage language) : base(kind, new[] { configuration }, language)
      {
        myConfiguration = configuration;
      }

      public ISqlProjectConfiguration GetSingleSqlProjectConfiguration() => myConfiguration;
      public DatabaseSchemaProvider GetSchemaProvider() => DatabaseSchemaProvider.Parse(myConfiguration.PropertiesCollection.GetReadOnlyValueSafe("DSP"));
    }
  }
}
