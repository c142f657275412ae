/*
 * Adds run markers for a file to a highlighting consumer using context-bound settings, with a
 * numeric priority.
 */
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.Rider.Backend.Features.RunMarkers;

public interface IRunMarkerProvider {
  void CollectRunMarkers(IFile file, IContextBoundSettingsStore settings, IHighlightingConsumer consumer);
  double Priority { get; }
}
