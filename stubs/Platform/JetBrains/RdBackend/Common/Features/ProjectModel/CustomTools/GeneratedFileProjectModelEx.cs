// Stand-in for the vendor platform's joining of a custom tool's output to the project: the file
// written beside its source joins the source's folder of the project (with the item's metadata it
// is given) unless the project has it already.
using System.Linq;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentManagers.Transactions.ProjectHostActions;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Dotnet.MSBuild;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.CustomTools
{
  public static class GeneratedFileProjectModelEx
  {
    public static void AddToProjectModelIfMissing(this VirtualFileSystemPath path, IProjectFile source, params Pair<string, string>[] metadata)
    {
      var project = source.GetProject();
      if (project == null || project.FindProjectItemsByLocation(path).Any()) return;
      using var cookie = project.GetSolution().CreateTransactionCookie(DefaultAction.Commit, "Add the custom tool's output");
      cookie.AddFile(((IProjectItem)source).ParentFolder ?? project, path,
        new FileCreationParameters(BuildAction.COMPILE, new MsBuildItemMetadata(metadata.ToDictionary(pair => pair.First, pair => pair.Second))));
    }
  }
}
