/*
 * Runs inside a daemon pass over one document and reports the problems that the worker project
 * holds for that file as highlightings. Execute resolves the document's project and file path and
 * asks the storage for that project's problems on the path. It then converts each problem into a
 * highlighting with its calculated range and commits them all in one result.
 */
using JetBrains.Application.Parts;
using JetBrains.DocumentManagers;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using Rider.Sqlproj.Host.Extensions;
using Rider.Sqlproj.Host.Projects;
using Rider.Sqlproj.Host.Projects.Problems;
using static JetBrains.MelbeTra.Feature.Services.Daemon.DaemonStageResult;

namespace Rider.Sqlproj.Host.Daemon;

[HighlightingSource(HighlightingTypes = [typeof(SqlProjHighlighting)])]
internal class SqlProjDaemonStageProcess(IDaemonProcess daemonProcess, SqlProjWorkerProjectsStorage storage)
    : IDaemonStageProcess
{
    public IDaemonProcess DaemonProcess { get; } = daemonProcess;

    public void Execute(Action<DaemonStageResult> committer)
    {
        var project = DaemonProcess.SourceFile.ToProjectFile()?.GetProject();
        // Documents with no project or no file path return without calling the committer at all.
        if (project == null) return;
        var filepath = DaemonProcess.Document.TryGetFilePath();
        if (filepath.IsEmpty) return;
        // A missing worker project or a null problem list gives an empty list, which is still
        // committed, unlike the early returns above.
        var problems = storage.GetWorkerProject(project)?.GetProblems(filepath);

        List<HighlightingInfo> highlightings = [..CreateHighlightings(problems)];
            
        committer(new DaemonStageResult(highlightings));
    }

    private IEnumerable<HighlightingInfo> CreateHighlightings(IEnumerable<SqlProjFileProblem>? problems)
    {
        if (problems == null) yield break;
        
        foreach (var problem in problems)
        {
            var highlight = SqlProjDaemonUtils.CreateSqlProjHighlighting(problem, DaemonProcess.Document);
            yield return new HighlightingInfo(highlight.CalculateRange(), highlight);
        }
    }
}
