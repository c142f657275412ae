// Stand-in for the vendor platform's project: a project of the solution as the MSBuild host reads
// its project file (plainly, without evaluating MSBuild): the last value of each property, the
// SQLCMD variables, and the files of its file items (wildcards expanded); an SDK-style SQL project
// builds every .sql file below it but those in bin and obj, as its SDK does. Reading it anew
// tells what changed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.Sqlproj;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Impl
{
  public sealed class ProjectImpl : IProject
  {
    private static readonly string[] ourFileItemTypes = { "Build", "Compile", "None", "Content", "PreDeploy", "PostDeploy", "EmbeddedResource" };
    private static readonly string[] ourNotMetadata = { "Include", "Exclude", "Remove", "Update", "Condition" };
    private readonly ISolution mySolution;
    private readonly Dictionary<VirtualFileSystemPath, ProjectFileImpl> myFiles = new Dictionary<VirtualFileSystemPath, ProjectFileImpl>();

    public ProjectImpl(ISolution solution, IProjectMark projectMark)
    {
      mySolution = solution;
      ProjectMark = projectMark;
      ProjectFile = new ProjectFileImpl(this, projectMark.Location, BuildAction.NONE, new Dictionary<string, string>());
      Load();
    }

    public IProjectMark ProjectMark { get; }
    public string Name => ProjectMark.Name;
    public Guid Guid => ProjectMark.Guid;
    public VirtualFileSystemPath ProjectFileLocation => ProjectMark.Location;
    public VirtualFileSystemPath Location => ProjectMark.Location.Parent;
    public IProjectFile ProjectFile { get; }
    public IProjectProperties ProjectProperties { get; private set; }
    public IReadOnlyCollection<TargetFrameworkId> TargetFrameworkIds { get; private set; }
    public bool IsSdkStyle { get; private set; }

    /// <summary>The project files that the project's ProjectReference items name.</summary>
    public IReadOnlyList<VirtualFileSystemPath> ProjectReferences { get; private set; } = Array.Empty<VirtualFileSystemPath>();

    public ISolution GetSolution() => mySolution;
    public IProject GetProject() => this;
    public bool IsDotNetCoreProject() => IsSdkStyle;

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
      IsSdkStyle = root.Attribute("Sdk") != null || root.Elements().Any(e => e.Name.LocalName == "Sdk" || e.Name.LocalName == "Import" && e.Attribute("Sdk") != null);
      var properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      foreach (var property in root.Elements().Where(e => e.Name.LocalName == "PropertyGroup").SelectMany(g => g.Elements()))
        properties[property.Name.LocalName] = property.Value;
      var items = root.Elements().Where(e => e.Name.LocalName == "ItemGroup").SelectMany(g => g.Elements()).ToList();
      var isSql = ProjectMark.TypeGuid == ProjectTypesGuid.SqlServerDatabaseProject;
      ProjectReferences = items.Where(i => i.Name.LocalName == "ProjectReference").SelectMany(i => Expand(Location.FullPath, i.Attribute("Include")?.Value)).ToList();

      var targetFrameworks = (properties.GetValueOrDefault("TargetFramework") ?? properties.GetValueOrDefault("TargetFrameworks") ?? "")
        .Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
      if (targetFrameworks.Count == 0 && properties.TryGetValue("TargetFrameworkVersion", out var version))
        targetFrameworks.Add(".NETFramework,Version=" + version);
      // The SQL project SDK builds for netstandard2.1 unless the project names a framework.
      if (targetFrameworks.Count == 0 && isSql && IsSdkStyle)
        targetFrameworks.Add("netstandard2.1");
      TargetFrameworkIds = targetFrameworks.Select(TargetFrameworkId.Create).ToList();

      var configuration = new Configuration(TargetFrameworkIds.FirstOrDefault() ?? TargetFrameworkId.Create(""), properties,
        items.Where(i => i.Name.LocalName == "SqlCmdVariable" && i.Attribute("Include") != null)
          .Select(i => new SqlCmdVariable(i.Attribute("Include")!.Value, Metadata(i).GetValueOrDefault("DefaultValue"))).ToList());
      var language = Path.GetExtension(ProjectFileLocation.FullPath).ToLowerInvariant() switch
      {
        ".vbproj" => ProjectLanguage.VBASIC,
        ".fsproj" => ProjectLanguage.FSHARP,
        _ => ProjectLanguage.CSHARP
      };
      var oldProperties = ProjectProperties;
      // The project's type GUIDs are those its ProjectTypeGuids property names, else that of its file's type.
      var typeGuids = (properties.GetValueOrDefault("ProjectTypeGuids") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
        .Select(g => Guid.TryParse(g, out var guid) ? guid : Guid.Empty).Where(g => g != Guid.Empty).DefaultIfEmpty(ProjectMark.TypeGuid).ToList();
      ProjectProperties = isSql ? new SqlProperties(language, configuration) { ProjectTypeGuids = typeGuids } : new PlainProperties(language, configuration) { ProjectTypeGuids = typeGuids };
      var changeType = oldProperties == null || !PropertiesEqual(oldProperties, ProjectProperties) ? ProjectModelChangeType.PROPERTIES : ProjectModelChangeType.NONE;
      return UpdateFiles(ReadFiles(items, isSql && IsSdkStyle), new ProjectModelChange(this, changeType));
    }

    private Dictionary<VirtualFileSystemPath, (BuildAction action, Dictionary<string, string> metadata)> ReadFiles(List<XElement> items, bool sqlSdkItems)
    {
      var folder = Location.FullPath;
      var files = new Dictionary<VirtualFileSystemPath, (BuildAction, Dictionary<string, string>)>();
      if (sqlSdkItems)
        foreach (var path in Expand(folder, "**/*.sql"))
          files[path] = (BuildAction.BUILD, new Dictionary<string, string>());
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
      var first = a.GetActiveConfigurations().Single();
      var second = b.GetActiveConfigurations().Single();
      return Equals(first.TargetFrameworkId, second.TargetFrameworkId) && ProjectFileImpl.SameEntries(first.PropertiesCollection, second.PropertiesCollection)
        && (first as ISqlProjectConfiguration)?.Variables.Select(v => (v.Name, v.DefaultValue)).SequenceEqual(((ISqlProjectConfiguration)second).Variables.Select(v => (v.Name, v.DefaultValue))) != false;
    }

    public override string ToString() => $"Project {Name}";

    private sealed class Configuration : ISqlProjectConfiguration
    {
      public Configuration(TargetFrameworkId targetFrameworkId, IReadOnlyDictionary<string, string> properties, IReadOnlyCollection<SqlCmdVariable> variables)
      {
        TargetFrameworkId = targetFrameworkId;
        PropertiesCollection = properties;
        Variables = variables;
      }

      public TargetFrameworkId TargetFrameworkId { get; }
      public IReadOnlyDictionary<string, string> PropertiesCollection { get; }
      public IReadOnlyCollection<SqlCmdVariable> Variables { get; }
    }

    private class PlainProperties : IProjectProperties
    {
      protected readonly Configuration ConfigurationOfProject;

      public PlainProperties(ProjectLanguage language, Configuration configuration)
      {
        DefaultLanguage = language;
        ConfigurationOfProject = configuration;
      }

      public ProjectLanguage DefaultLanguage { get; }
      public ICollection<Guid> ProjectTypeGuids { get; init; }
      public IEnumerable<IProjectConfiguration> GetActiveConfigurations() => new[] { ConfigurationOfProject };
    }

    private sealed class SqlProperties : PlainProperties, ISqlProjectProperties
    {
      public SqlProperties(ProjectLanguage language, Configuration configuration) : base(language, configuration) { }

      public ISqlProjectConfiguration GetSingleSqlProjectConfiguration() => ConfigurationOfProject;
      public DatabaseSchemaProvider GetSchemaProvider() => DatabaseSchemaProvider.Parse(ConfigurationOfProject.PropertiesCollection.GetValueOrDefault("DSP"));
    }
  }
}
