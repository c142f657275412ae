using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using JetBrains.Util;

namespace Rider.Sqlproj.Host.Projects.Problems;

/// <summary>
/// The problems that the worker reports for the files of a project, by file, for as long as each
/// stays in the worker's list; it tells of each problem added and removed.
/// </summary>
internal class SqlProjectFileProblems
{
    private readonly Dictionary<VirtualFileSystemPath, List<SqlProjFileProblem>> _problemsPerFile = new();
    private readonly Signal<SqlProjFileProblem> _problemAdded = new();
    private readonly Signal<SqlProjFileProblem> _problemRemoved = new();

    public SqlProjectFileProblems(Lifetime lifetime, IViewableList<RdSqlProjProblem> problems)
    {
        // Problems of no document are not kept.
        problems.View(lifetime, (problemLifetime, _, problem) =>
        {
            if (problem is not RdSqlProjDocumentProblem documentProblem)
                return;
            var fileProblem = new SqlProjFileProblem(documentProblem);
            problemLifetime.Bracket(() => AddProblem(fileProblem), () => RemoveProblem(fileProblem));
        });
    }

    public ISource<SqlProjFileProblem> ProblemAdded => _problemAdded;
    public ISource<SqlProjFileProblem> ProblemRemoved => _problemRemoved;

    public IReadOnlyCollection<SqlProjFileProblem> GetProblems(VirtualFileSystemPath path)
    {
        lock (_problemsPerFile)
            return _problemsPerFile.TryGetValue(path, out var problems) ? problems.ToArray() : Array.Empty<SqlProjFileProblem>();
    }

    private void AddProblem(SqlProjFileProblem problem)
    {
        lock (_problemsPerFile)
        {
            if (!_problemsPerFile.TryGetValue(problem.Path, out var problems))
                _problemsPerFile[problem.Path] = problems = new List<SqlProjFileProblem>();
            problems.Add(problem);
        }

        // Fired outside the lock, so that a handler may ask for the problems.
        _problemAdded.Fire(problem);
    }

    private void RemoveProblem(SqlProjFileProblem problem)
    {
        lock (_problemsPerFile)
        {
            if (_problemsPerFile.TryGetValue(problem.Path, out var problems) && problems.Remove(problem) && problems.Count == 0)
                _problemsPerFile.Remove(problem.Path);
        }

        _problemRemoved.Fire(problem);
    }
}
