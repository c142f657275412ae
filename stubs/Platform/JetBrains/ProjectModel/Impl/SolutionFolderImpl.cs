// Stand-in for the vendor platform's solution folder: a folder of the solution file that holds
// projects and files of the solution's own (those its SolutionItems section lists, relative to the
// solution); it has no project file and no target frameworks, and builds nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.SolutionStructure.SolutionDefinitions;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.ProjectModel.Impl
{
  public sealed class SolutionFolderImpl : IProject
  {
    private readonly SolutionElement mySolution;

    public SolutionFolderImpl(SolutionElement solution, ProjectsHost.Impl.ProjectMark mark)
    {
      mySolution = solution;
      Mark = mark;
      ProjectProperties = new UnknownProjectProperties(ProjectKind.SOLUTION_FOLDER, Array.Empty<IProjectConfiguration>());
    }

    /// <summary>The folder's mark: its entry in the solution file.</summary>
    public ProjectsHost.Impl.ProjectMark Mark { get; }
    public string Name => Mark.Name;
    public Guid Guid => Mark.Guid;
    public VirtualFileSystemPath Location => mySolution.SolutionDirectory;
    public VirtualFileSystemPath ProjectFileLocation => VirtualFileSystemPath.GetEmptyPathFor(mySolution.SolutionDirectory.InteractionContext);
    public IReadOnlyList<TargetFrameworkId> TargetFrameworkIds => Array.Empty<TargetFrameworkId>();
    public IProjectProperties ProjectProperties { get; }
    public IProjectFile ProjectFile => null;
    public ISolution GetSolution() => mySolution;
    public JetBrains.Application.Threading.IShellLocks Locks => mySolution.Locks;
    public IProject GetProject() => this;
    public bool IsValid() => mySolution.IsValid();
    public bool IsDotNetCoreProject() => false;
    public VirtualFileSystemPath GetOutputFilePath(TargetFrameworkId targetFrameworkId) => ProjectFileLocation;

    private SectionDefinition ItemsSection(bool create)
    {
      var section = Mark.Definition.GetProjectSections(SolutionDefinitionConstants.SolutionItemsSection).FirstOrDefault();
      if (section == null && create) Mark.Definition.ProjectSections.Add(section = new SectionDefinition(SolutionDefinitionConstants.SolutionItemsSection, "preProject"));
      return section;
    }

    public IEnumerable<IProjectFile> GetAllProjectFiles() =>
      (ItemsSection(false)?.Properties ?? Enumerable.Empty<PropertyDefinition>())
      .Select(p => (IProjectFile)new ProjectFileImpl(this, mySolution.SolutionDirectory.Combine(p.PropertyName.Replace('\\', Path.DirectorySeparatorChar)), BuildAction.NONE, new Dictionary<string, string>()))
      .ToList();

    public IEnumerable<IProjectItem> FindProjectItemsByLocation(VirtualFileSystemPath location) =>
      GetAllProjectFiles().Where(f => f.Location == location).ToList();

    /// <summary>Lists the file in the folder's SolutionItems section and writes the solution file; null if it is there already.</summary>
    public IProjectFile AddFile(VirtualFileSystemPath location)
    {
      var relative = Path.GetRelativePath(mySolution.SolutionDirectory.FullPath, location.FullPath).Replace('/', '\\');
      var section = ItemsSection(true);
      if (section.Properties.Any(p => p.PropertyName == relative)) return null;
      section.AddProperty(relative, relative);
      ((ProjectsHost.Impl.SolutionMark)mySolution.SolutionMark).Save();
      return new ProjectFileImpl(this, location, BuildAction.NONE, new Dictionary<string, string>());
    }

    public override string ToString() => $"Solution folder {Name}";
  }
}
