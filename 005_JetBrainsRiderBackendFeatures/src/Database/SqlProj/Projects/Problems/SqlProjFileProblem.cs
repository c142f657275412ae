/*
 * Wraps one document-level problem received from the SQL project worker and exposes its path,
 * position, message, error code and severity. The path is parsed into a virtual file system path
 * when the object is built.
 */
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util;
using JetBrains.Annotations;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Problems;

internal class SqlProjFileProblem
{
    private readonly RdSqlProjDocumentProblem myRdProblem;

    public SqlProjFileProblem([NotNull]RdSqlProjDocumentProblem rdProblem)
    {
        myRdProblem = rdProblem;
        // The path is parsed once and cached here, while every other property reads the wrapped
        // problem on each access.
        Path = VirtualFileSystemPath.Parse(myRdProblem.Path, InteractionContext.SolutionContext);
    }

    [NotNull]
    public VirtualFileSystemPath Path { get; }

    [CanBeNull]
    public int? Line => myRdProblem.Line;

    [CanBeNull]
    public int? Column => myRdProblem.Column;

    [NotNull]
    public string Text => myRdProblem.Text;

    [CanBeNull]
    public int? ErrorCode => myRdProblem.ErrorCode;
    
    public RdSqlProjDocumentProblemSeverity Severity => myRdProblem.Severity;
}
