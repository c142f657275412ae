// Stand-in for the vendor platform's manager of the folders of a project's references in the IDE's
// project view: the mark of each folder, by target framework and kind.
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Managers
{
  public class ProjectReferenceFolderManager
  {
    private readonly Dictionary<(TargetFrameworkId, MarkType), FolderMark> myMarks = new Dictionary<(TargetFrameworkId, MarkType), FolderMark>();

    public ProjectReferenceFolderManager(IProject project) { Project = project; }

    public IProject Project { get; }

    /// <summary>The mark of the folder of the references of the kind, for the target framework.</summary>
    public object GetFolderMark(TargetFrameworkId targetFrameworkId, MarkType markType)
    {
      lock (myMarks)
      {
        if (!myMarks.TryGetValue((targetFrameworkId, markType), out var mark)) myMarks[(targetFrameworkId, markType)] = mark = new FolderMark(markType);
        return mark;
      }
    }

    private sealed class FolderMark
    {
      public FolderMark(MarkType markType) { MarkType = markType; }

      public MarkType MarkType { get; }
      public override string ToString() => MarkType.ToString();
    }
  }
}
