/*
 * Registers a long-running daemon stage that yields one SqlProjDaemonStageProcess for
 * visible-document daemon runs and nothing for any other run kind.
 */
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using Rider.Sqlproj.Host.Projects;

namespace Rider.Sqlproj.Host.Daemon;

[DaemonStage(Instantiation.DemandAnyThreadSafe, LongRunningStage = true, HighlightingTypes = [typeof(SqlProjDaemonStageProcess)])]
internal class SqlProjDaemonStage(SqlProjWorkerProjectsStorage storage) : IDaemonStage
{
    public IEnumerable<IDaemonStageProcess> CreateProcess(IDaemonProcess process,
        IContextBoundSettingsStore settings, DaemonProcessKind processKind)
    {
        // Any other process kind gets an empty sequence, so this stage adds no highlightings
        // there.
        if (processKind != DaemonProcessKind.VISIBLE_DOCUMENT)
            yield break;

        yield return new SqlProjDaemonStageProcess(process, storage);
    }
}
