/*
 * Keeps a per-file index of the document-level entries in a viewable list of project problems,
 * tying each entry's stay in the index to that entry's lifetime. The constructor subscribes to the
 * list, and each new entry goes through ProcessNewProblem. ProcessNewProblem brackets AddProblem
 * and RemoveProblem on the entry's lifetime. A reader–writer lock guards the multimap, and
 * GetProblems reads a snapshot under the read lock. The added and removed signals fire only after
 * the write lock has been released.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util;
using JetBrains.Util.Collections;
using JetBrains.Util.Concurrency;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Problems;

internal class SqlProjectFileProblems
{
    public ISource<SqlProjFileProblem> ProblemAdded => myProblemAdded;
    public ISource<SqlProjFileProblem> ProblemRemoved => myProblemRemoved;

    private readonly CountingMultiMap<VirtualFileSystemPath, SqlProjFileProblem> myProblemsPerFile = new();
    private readonly ReaderWriterLockSlim myLock = new();
    private readonly Signal<SqlProjFileProblem> myProblemAdded = new();
    private readonly Signal<SqlProjFileProblem> myProblemRemoved = new();

    public SqlProjectFileProblems(Lifetime lifetime, [NotNull] IViewableList<RdSqlProjProblem> problems)
    {
        problems.View(lifetime,
            (problemLifetime, _, problem) =>
            {
                ProcessNewProblem(problemLifetime, problem);
            });
    }

    public IReadOnlyCollection<SqlProjFileProblem> GetProblems([NotNull] VirtualFileSystemPath path)
    {
        using var _ = myLock.UsingReadLock();
        // ToArray copies the values, so callers can enumerate the result after the read lock is
        // released.
        return myProblemsPerFile[path].ToArray();
    }

    private void ProcessNewProblem(Lifetime problemLifetime, [NotNull] RdSqlProjProblem problem)
    {
        // Problems that are not tied to a document are skipped and never reach the index.
        if (problem is not RdSqlProjDocumentProblem fileProblem)
            return;

        var sqlProjFileProblem = new SqlProjFileProblem(fileProblem);
        // Bracket runs the add now and the remove when this entry's lifetime ends, that is, when
        // the entry leaves the list or the outer lifetime terminates.
        problemLifetime.Bracket(() => AddProblem(sqlProjFileProblem),
            () => RemoveProblem(sqlProjFileProblem));
    }

    private void AddProblem([NotNull] SqlProjFileProblem problem)
    {
        using (myLock.UsingWriteLock())
        {
            myProblemsPerFile.Add(problem.Path, problem);
        }

        // The signal fires outside the lock, so a handler can call GetProblems without trying to
        // take the read lock while the write lock is still held.
        myProblemAdded.Fire(problem);
    }

    private void RemoveProblem([NotNull] SqlProjFileProblem problem)
    {
        using (myLock.UsingWriteLock())
        {
            myProblemsPerFile.Remove(problem.Path, problem);
        }

        myProblemRemoved.Fire(problem);
    }
}
