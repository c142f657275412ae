/*
 * Contract for giving a project an alternate output file path, with a signal that fires when those
 * paths change.
 */
using JetBrains.DataFlow;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  public interface IRiderAlternateProjectOutputProvider
  {
    bool ProjectCanHaveAlternateOutput(IProject project);
    bool TryGetProjectOutputFilePath(IProject project, out FileSystemPath outputFilePath);
    ISimpleSignal PathsChanged { get; }
  }
}
