// Stand-in for the vendor platform's solution: a solution folder opened by the shell, with the
// container of its components, which lives until the solution closes.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Components;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.ProjectModel.Impl
{
  public sealed class SolutionElement : ISolution
  {
    private readonly SolutionLifetimes myLifetimes;
    private readonly Dictionary<VirtualFileSystemPath, IProjectFile> myMiscFiles = new Dictionary<VirtualFileSystemPath, IProjectFile>();

    public SolutionElement(ComponentContainer shell, Lifetime lifetime, VirtualFileSystemPath directory)
    {
      SolutionDirectory = directory;
      Name = directory.Name;
      myLifetimes = new SolutionLifetimes(lifetime);
      Locks = shell.GetComponent<IShellLocks>();
      Container = new ComponentContainer(shell, lifetime, "Solution " + Name).Register(this);
    }

    public ComponentContainer Container { get; }
    public string Name { get; }
    public VirtualFileSystemPath SolutionDirectory { get; }
    public IShellLocks Locks { get; }
    public SolutionLifetimes GetSolutionLifetimes() => myLifetimes;
    public ICollection<IProject> GetAllProjects() => Container.GetComponents(typeof(IProject)).Cast<IProject>().ToList();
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

    public override string ToString() => "Solution " + SolutionDirectory;
  }
}
