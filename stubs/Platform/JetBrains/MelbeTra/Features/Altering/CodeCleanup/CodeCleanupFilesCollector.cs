// Stand-in for the vendor platform's CodeCleanupFilesCollector: the files of a solution that a code cleanup runs on,
// with the ranges of each to clean up, and the scope they make. A project's own file stands for the project's files.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup
{
  public class CodeCleanupFilesCollector
  {
    private readonly List<IProjectFile> myFiles = new List<IProjectFile>();
    private ActionScope myScope = ActionScope.NothingToDo;

    public CodeCleanupFilesCollector(ISolution solution) { Solution = solution; }
    public ISolution Solution { get; }

    public static CodeCleanupFilesCollector Create(ISolution solution, IEnumerable<IProjectModelElement> elements, Func<IProjectFile, TextRange[]> getRanges)
    {
      // The ranges of a file to clean up (an invalid range: the whole file) tell one file's range from the whole file.
      var collector = new CodeCleanupFilesCollector(solution);
      var nodes = elements.ToList();
      foreach (var element in nodes)
      {
        if (element is IProjectFile file && file.GetProject() is { } project && Equals(project.ProjectFile, file))
          collector.myFiles.AddRange(project.GetAllProjectFiles().Where(f => !Equals(f, file)));
        else if (element is IProjectFile projectFile)
          collector.myFiles.Add(projectFile);
      }

      if (collector.myFiles.Count == 0)
        collector.myScope = ActionScope.NothingToDo;
      else if (nodes.Count == 1 && collector.myFiles.Count == 1 && nodes[0] is IProjectFile single)
        collector.myScope = getRanges(single).Any(range => range.IsValid) ? ActionScope.OneFileRange : ActionScope.OneFile;
      else if (nodes.Count == 1)
        collector.myScope = ActionScope.Project;
      else
        collector.myScope = ActionScope.Solution;
      return collector;
    }

    public ActionScope GetActionScope() => myScope;
    public IReadOnlyList<IProjectFile> GetFiles() => myFiles;
    public ISet<string> GetExtensionSet() => myFiles.Select(file => file.Location.ExtensionWithDot).ToHashSet();
  }
}
