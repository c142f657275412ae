// Stand-in for the vendor platform's solution: a solution folder opened by the shell, with the
// container of its components, which lives until the solution closes. It is named after its
// solution file, or after the folder where it has none.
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
      if (solutionFile != null) SolutionFile = new ProjectFileImpl(this, VirtualFileSystemPath.Parse(solutionFile, directory.InteractionContext));
      myLifetimes = new SolutionLifetimes(lifetime);
      Container = new ComponentContainer(shell, lifetime, "Solution " + Name).Register(this);
    }

    public ComponentContainer Container { get; }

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

    /// <summary>Reads the projects of the solution folder (those of its .sln, or the project files in it); a project that
    /// MSBuild cannot evaluate is logged and left out.</summary>
    public void LoadProjects(IEnumerable<string> requestedProperties, ILogger logger)
    {
      var properties = requestedProperties.ToList();
      foreach (var (path, guid) in ProjectsHost.SolutionHost.SolutionFileReader.ReadProjectFiles(SolutionDirectory.FullPath))
      {
        var location = VirtualFileSystemPath.Parse(path, SolutionDirectory.InteractionContext);
        var mark = new ProjectsHost.Impl.ProjectMark(location.ToNativeFileSystemPath().NameWithoutExtension, location, guid);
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

    public IEnumerable<IProjectItem> FindProjectItemsByLocation(VirtualFileSystemPath location)
    {
      lock (myMiscFiles) return myMiscFiles.TryGetValue(location, out var file) ? new IProjectItem[] { file } : new IProjectItem[0];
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
