/*
 * Turns the problems that the SQL project worker reports for a file into editor highlightings. The
 * stage creates a process only for visible-document daemon runs. That process resolves the file's
 * project and path, asks that project's worker for the problems at that path, and converts each
 * one with CreateSqlProjHighlighting. It commits all of them in one result. The invalidations from
 * SqlProjDaemonProblemsManager are what make this stage run again after problems change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Settings;
using JetBrains.DocumentManagers;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Daemon
{
  [DaemonStage(LongRunningStage = true, HighlightingTypes = [typeof(SqlProjHighlighting)])]
  [ZoneMarker(typeof(PsiFeaturesImplZone))]
  internal class SqlProjDaemonStage : IDaemonStage
  {
    private readonly SqlProjWorkerProjectsStorage myStorage;

    public SqlProjDaemonStage(SqlProjWorkerProjectsStorage storage)
    {
      myStorage = storage;
    }
    
    public IEnumerable<IDaemonStageProcess> CreateProcess(IDaemonProcess process,
      IContextBoundSettingsStore settings, DaemonProcessKind processKind)
    {
      // Any other daemon process kind gets no process, so these problems appear only for documents
      // open in an editor.
      if (processKind != DaemonProcessKind.VISIBLE_DOCUMENT)
        yield break;
      yield return new SqlProjDaemonStageProcess(process, myStorage);
    }
  }

  internal class SqlProjDaemonStageProcess : IDaemonStageProcess
  {
    private readonly SqlProjWorkerProjectsStorage myStorage;

    public SqlProjDaemonStageProcess(IDaemonProcess daemonProcess, SqlProjWorkerProjectsStorage storage)
    {
      myStorage = storage;
      DaemonProcess = daemonProcess;
    }

    public void Execute(Action<DaemonStageResult> committer)
    {
      // A file that does not belong to a project commits no result at all.
      var project = DaemonProcess.SourceFile.ToProjectFile()?.GetProject();
      if (project == null)
        return;

      // A document not backed by a file path is skipped the same way.
      var path = DaemonProcess.Document.TryGetFilePath();
      if (path.IsEmpty)
        return;
      
      // Null when the project has no worker project or no problems for the path.
      // CreateHighlightings treats null as empty, so an empty result is still committed.
      var projectProblems = myStorage.GetWorkerProject(project)?.GetProblems(path);
      // The list is built before committing, so all highlightings are created inside Execute.
      var highlightings = CreateHighlightings(projectProblems).ToList();
      
      committer(new DaemonStageResult(highlightings));
    }

    private IEnumerable<HighlightingInfo> CreateHighlightings(IEnumerable<Projects.Problems.SqlProjFileProblem> problems)
    {
      if (problems == null)
        yield break;

      // Each problem gives exactly one highlighting, placed at the range the highlighting computed
      // from the document.
      foreach (var problem in problems)
      {
        var highlighting = problem.CreateSqlProjHighlighting(DaemonProcess.Document);
        yield return new HighlightingInfo(highlighting.CalculateRange(), highlighting);
      }
    }
    
    public IDaemonProcess DaemonProcess { get; }
  }
}
