// Stand-in for the vendor platform's manager of the folders of a project's references in the IDE's
// project view: the mark of each folder, by target framework and kind; a manager that a factory
// makes for its projects shows their references under its root folder, in the folders it picks.
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Impl;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Managers
{
  public class ProjectReferenceFolderManager
  {
    private readonly Dictionary<(TargetFrameworkId, MarkType), FolderMark> myMarks = new Dictionary<(TargetFrameworkId, MarkType), FolderMark>();

    public ProjectReferenceFolderManager(IProject project) { Project = project; }

    public ProjectReferenceFolderManager(IProject project, DependenciesFolderMark rootMark) : this(project) { RootMark = rootMark; }

    public IProject Project { get; }

    /// <summary>The root folder of the project's references in the view; null where the manager shows none.</summary>
    public DependenciesFolderMark RootMark { get; }

    /// <summary>Called before the project's references are shown anew.</summary>
    public virtual void OnUpdateProject()
    {
    }

    /// <summary>The mark of the folder of the references of the kind, for the target framework.</summary>
    public object GetFolderMark(TargetFrameworkId targetFrameworkId, MarkType markType)
    {
      lock (myMarks)
      {
        if (!myMarks.TryGetValue((targetFrameworkId, markType), out var mark)) myMarks[(targetFrameworkId, markType)] = mark = new FolderMark(markType);
        return mark;
      }
    }

    /// <summary>The folder of that type for the target framework; the stand-in's own folders are by kind, so none.</summary>
    public virtual T GetFolderMark<T>(TargetFrameworkId targetFrameworkId) where T : class, IReferenceContainerMark => null;

    /// <summary>The folders, from the root down, that the reference is shown under; none where the manager shows no root.</summary>
    protected virtual IEnumerable<IReferenceContainerMark> GetParents(IProjectToModuleReference reference) => Enumerable.Empty<IReferenceContainerMark>();

    /// <summary>The folders, from the root down, that the reference is shown under.</summary>
    public IEnumerable<IReferenceContainerMark> GetReferenceFolders(IProjectToModuleReference reference) => GetParents(reference);

    private sealed class FolderMark
    {
      public FolderMark(MarkType markType) { MarkType = markType; }

      public MarkType MarkType { get; }
      public override string ToString() => MarkType.ToString();
    }
  }
}
