// Stand-in for the vendor platform's NextPrevErrorInSolutionHandler: the first error of the next
// (or the last of the previous) file of the solution-wide analysis' results, in the order of the
// files' names.
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Daemon.Impl.NextPrevActions;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.NextPrevActions
{
  public class NextPrevErrorInSolutionHandler : NextPrevHandler
  {
    private readonly ISolution mySolution;

    public NextPrevErrorInSolutionHandler(Lifetime lifetime, ISolution solution, IDataContext dataContext, bool isNext) : base(isNext) { mySolution = solution; }

    public override bool FindTarget(out IPsiSourceFile sourceFile, out int offset, out string message)
    {
      var errors = mySolution.GetComponent<HighlightingResultsMap>().Errors;
      var found = errors.GetFilesWithIssues(false).OrderBy(file => file.File.Name)
        .SelectMany(file => errors.GetIssues(file, false).OrderBy(issue => issue.NavigationOffset).Select(issue => (file.File, issue)))
        .ToList();
      var target = IsNext ? found.FirstOrDefault() : found.LastOrDefault();
      sourceFile = target.File;
      offset = target.issue?.NavigationOffset ?? -1;
      message = target.issue?.Message;
      return target.File != null;
    }
  }
}
