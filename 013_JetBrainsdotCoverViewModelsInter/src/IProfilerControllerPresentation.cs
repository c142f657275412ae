/*
 * Shows the controller for a profiler session, given the controller object and its observable
 * IProfilerStatus.
 */
using JetBrains.dotCover.Core.ProfilerLauncher;
using JetBrains.dotCover.ViewModels.Interface.ProfilerController;

namespace JetBrains.dotCover.ViewModels.Interface
{
  public interface IProfilerControllerPresentation
  {
    void ShowController(IProfilerController profilerController, IProfilerStatus profilerStatus);
  }
}
