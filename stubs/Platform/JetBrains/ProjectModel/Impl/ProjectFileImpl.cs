// Stand-in for the vendor platform's project file: a file at a location of the solution, of a
// project (with the build action and metadata of its item) or of none (a miscellaneous file).
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel.Properties;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Impl
{
  public sealed class ProjectFileImpl : IProjectFile
  {
    private readonly ISolution mySolution;
    private readonly IProject myProject;

    public ProjectFileImpl(ISolution solution, VirtualFileSystemPath location)
    {
      mySolution = solution;
      Location = location;
      Properties = new ProjectFileProperties(BuildAction.NONE, new Dictionary<string, string>());
    }

    public ProjectFileImpl(IProject project, VirtualFileSystemPath location, BuildAction buildAction, IReadOnlyDictionary<string, string> metadata)
      : this(project.GetSolution(), location)
    {
      myProject = project;
      Properties = new ProjectFileProperties(buildAction, metadata, project.TargetFrameworkIds?.ToList());
    }

    public VirtualFileSystemPath Location { get; }
    private readonly UserDataHolder myUserData = new UserDataHolder();
    public T GetData<T>(Key<T> key) where T : class => myUserData.GetData(key);
    public void PutData<T>(Key<T> key, T value) where T : class => myUserData.PutData(key, value);
    public string Name => Location.Name;
    public bool IsMissing => !Location.ExistsFile;
    public IProjectFileProperties Properties { get; private set; }

    /// <summary>Whether the file's content is known to agree with its file on disk.</summary>
    public bool IsReconciledWithExternalVersion { get; private set; }

    public ISolution GetSolution() => mySolution;
    public bool IsValid() => mySolution.IsValid();
    public JetBrains.Application.Threading.IShellLocks Locks => mySolution.Locks;
    public IProject GetProject() => myProject;
    public void MarkReconciledWithExternalVersion() => IsReconciledWithExternalVersion = true;

    /// <summary>Takes the build action and metadata of the file's item anew; tells whether they changed.</summary>
    internal bool Update(BuildAction buildAction, IReadOnlyDictionary<string, string> metadata)
    {
      var old = (ProjectFileProperties)Properties;
      if (old.BuildAction == buildAction && SameEntries(old.PropertiesCollection, metadata)) return false;
      Properties = new ProjectFileProperties(buildAction, metadata);
      return true;
    }

    public override string ToString() => Location.FullPath;

    internal static bool SameEntries(IReadOnlyDictionary<string, string> a, IReadOnlyDictionary<string, string> b) =>
      a.Count == b.Count && a.All(entry => b.TryGetValue(entry.Key, out var value) && value == entry.Value);
  }
}
