/*
 * Shell-wide factory that the Roslyn daemon stage calls to create its per-pass process. It
 * overrides only that step, so each pass runs a RiderRoslynDaemonProcess, and the
 * HighlightingSource attribute registers that type as a source of highlightings.
 */
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Roslyn.Host.Integration.Analyzers.Daemon;

namespace JetBrains.Rider.Roslyn.Host.Daemon
{
  [ShellComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
  [ZoneMarker(typeof(PsiFeaturesImplZone), typeof(DaemonEngineZone))]
  [HighlightingSource(HighlightingTypes = new[] {typeof(RiderRoslynDaemonProcess)})]
  public class RiderRoslynDaemonProcessFactory : RoslynDaemonProcessFactory
  {
    public override IDaemonStageProcess GetDaemonStageProcess(IDaemonProcess process, IContextBoundSettingsStore settings, DaemonProcessKind processKind, RoslynDaemonStage roslynDaemonStage)
    {
      // Arguments pass through unchanged, but settings and processKind swap places relative to
      // this method's signature.
      return new RiderRoslynDaemonProcess(process, processKind, settings, roslynDaemonStage);
    }
  }
}
