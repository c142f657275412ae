// Stand-in for the vendor platform's solution: a solution folder opened by the shell, with the
// container of its components, which lives until the solution closes. It is named after its
// solution file, or after the folder where it has none; its mark is the structure read from its
// .sln file (a folder's mark where it has none), and the marks of its projects and solution folders
// point at their entries there.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Impl
{
  public sealed class SolutionElement : ISolution, IUserDataHolder, IMiscFilesProject
  {
    private readonly UserDataHolder myData = new UserDataHolder();
    private readonly SolutionLifetimes myLifetimes;
    private readonly Dictionary<VirtualFileSystemPath, IProjectFile> myMiscFiles = new Dictionary<VirtualFileSystemPath, IProjectFile>();
    private readonly List<IProject> myProjects = new List<IProject>();

    /// <summary>The projects that could not be loaded, with why.</summary>
    public List<ProjectsHost.SolutionHost.Impl.UnloadedProject> UnloadedProjects { get; } = new List<ProjectsHost.SolutionHost.Impl.UnloadedProject>();

    public SolutionElement(ComponentContainer shell, Lifetime lifetime, VirtualFileSystemPath directory)
    {
      SolutionDirectory = directory;
      var solutionFile = ProjectsHost.SolutionHost.SolutionFileReader.FindSolutionFile(directory.FullPath);
      Name = solutionFile == null ? directory.Name : System.IO.Path.GetFileNameWithoutExtension(solutionFile);
      SolutionMark = new ProjectsHost.Impl.SolutionMarkFactory().Create(solutionFile == null ? directory : VirtualFileSystemPath.Parse(solutionFile, directory.InteractionContext));
      if (solutionFile != null) SolutionFile = new ProjectFileImpl(this, VirtualFileSystemPath.Parse(solutionFile, directory.InteractionContext));
      myLifetimes = new SolutionLifetimes(lifetime);
      Container = new ComponentContainer(shell, lifetime, "Solution " + Name).Register(this);
    }

    public ComponentContainer Container { get; }
    public ProjectsHost.ISolutionMark SolutionMark { get; }
    public IMiscFilesProject MiscFilesProject => this;
    public IProjectFile SolutionFile { get; }
    /// <summary>Whether the solution is being loaded from its caches (never, here: the stand-in keeps none).</summary>
    public JetBrains.DataFlow.IProperty<bool> IsBeingLoadedFromCache { get; } = new JetBrains.DataFlow.Property<bool>("SolutionElement.IsBeingLoadedFromCache", false);
    public IShellLocks Locks => Container.GetComponent<IShellLocks>();
    public string Name { get; }
    public VirtualFileSystemPath SolutionDirectory { get; }
    public SolutionLifetimes GetSolutionLifetimes() => myLifetimes;
    public ISolution GetSolution() => this;
    public bool IsValid() => myLifetimes.UntilSolutionCloseLifetime.IsAlive;
    public ICollection<IProject> GetAllProjects() => myProjects;

    /// <summary>The solution folders of the solution file (apart from its projects, as MSBuild has nothing to read of them).</summary>
    public List<SolutionFolderImpl> SolutionFolders { get; } = new List<SolutionFolderImpl>();

    /// <summary>Adds a solution folder to the solution file and writes the file.</summary>
    public SolutionFolderImpl AddSolutionFolder(string name, Guid guid)
    {
      var solutionMark = (ProjectsHost.Impl.SolutionMark)SolutionMark;
      var definition = new SolutionStructure.SolutionDefinitions.ProjectDefinition(ProjectTypesGuid.SolutionFolder, name, name, guid);
      solutionMark.Definition.Projects.Add(definition);
      solutionMark.Save();
      var folder = new SolutionFolderImpl(this, new ProjectsHost.Impl.ProjectMark(name, solutionMark.Location, guid) { Definition = definition });
      SolutionFolders.Add(folder);
      return folder;
    }

    /// <summary>Reads the projects of the solution folder (those of its .sln, or the project files in it); a project that
    /// MSBuild cannot evaluate is logged and left out.</summary>
    public void LoadProjects(IEnumerable<string> requestedProperties, ILogger logger)
    {
      var properties = requestedProperties.ToList();
      foreach (var folder in (SolutionMark as ProjectsHost.Impl.SolutionMark)?.Definition?.Projects.Where(d => d.TypeGuid == ProjectTypesGuid.SolutionFolder) ?? Enumerable.Empty<SolutionStructure.SolutionDefinitions.ProjectDefinition>())
        SolutionFolders.Add(new SolutionFolderImpl(this, new ProjectsHost.Impl.ProjectMark(folder.Name, SolutionMark.Location, folder.Guid) { Definition = folder }));
      foreach (var (path, guid) in ProjectsHost.SolutionHost.SolutionFileReader.ReadProjectFiles(SolutionDirectory.FullPath))
      {
        var location = VirtualFileSystemPath.Parse(path, SolutionDirectory.InteractionContext);
        var mark = new ProjectsHost.Impl.ProjectMark(location.ToNativeFileSystemPath().NameWithoutExtension, location, guid)
          { Definition = (SolutionMark as ProjectsHost.Impl.SolutionMark)?.Definition?.Projects.FirstOrDefault(p => p.Guid == guid) };
        try
        {
          myProjects.Add(new ProjectImpl(this, mark, properties));
        }
        catch (Exception e)
        {
          logger.Warn($"Project {path} is not loaded: {e.Message}");
          UnloadedProjects.Add(new ProjectsHost.SolutionHost.Impl.UnloadedProject(mark, e.Message));
        }
      }
    }

    /// <summary>The items of the location in the solution's projects, and its miscellaneous file.</summary>
    public IEnumerable<IProjectItem> FindProjectItemsByLocation(VirtualFileSystemPath location)
    {
      var items = SolutionProjectsEx.FindProjectItemsByLocation(this, location);
      lock (myMiscFiles) return myMiscFiles.TryGetValue(location, out var file) ? items.Append(file).ToList() : items;
    }
    public object GetComponent(Type type) => Container.GetComponent(type);
    public IEnumerable<object> GetComponents(Type type) => Container.GetComponents(type);
    public T GetComponent<T>() where T : class => Container.GetComponent<T>();
    public T TryGetComponent<T>() where T : class => Container.GetComponents(typeof(T)).FirstOrDefault() as T;
    /// <summary>The project file of a location that belongs to no project of the solution (a miscellaneous file).</summary>
    public IProjectFile GetOrCreateMiscFile(VirtualFileSystemPath location, out bool created)
    {
      lock (myMiscFiles)
      {
        created = !myMiscFiles.TryGetValue(location, out var file);
        if (created) myMiscFiles[location] = file = new ProjectFileImpl(this, location);
        return file;
      }
    }

    public T GetData<T>(Key<T> key) where T : class => myData.GetData(key);
    public void PutData<T>(Key<T> key, T value) where T : class => myData.PutData(key, value);

    public override string ToString() => "Solution " + SolutionDirectory;
  }
}
