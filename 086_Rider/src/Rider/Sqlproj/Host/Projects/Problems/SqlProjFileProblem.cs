using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using JetBrains.Util;

namespace Rider.Sqlproj.Host.Projects.Problems;

/// <summary>
/// A problem that the worker found in a file of a project; its path is parsed once.
/// </summary>
internal class SqlProjFileProblem
{
    private readonly RdSqlProjDocumentProblem _rdProblem;

    public SqlProjFileProblem(RdSqlProjDocumentProblem rdProblem)
    {
        _rdProblem = rdProblem;
        Path = VirtualFileSystemPath.Parse(rdProblem.Path, InteractionContext.SolutionContext);
    }

    public VirtualFileSystemPath Path { get; }
    public int? Line => _rdProblem.Line;
    public int? Column => _rdProblem.Column;
    public string Text => _rdProblem.Text;
    public int? ErrorCode => _rdProblem.ErrorCode;
    public RdSqlProjDocumentProblemSeverity Severity => _rdProblem.Severity;
}
