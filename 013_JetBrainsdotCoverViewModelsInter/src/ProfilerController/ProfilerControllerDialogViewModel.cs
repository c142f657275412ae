/*
 * View model for the dialog of one profiler controller. It keeps the controller and status it was
 * given and exposes a property that carries requested dialog results.
 */
using System.ComponentModel;
using JetBrains.DataFlow;
using JetBrains.dotCover.Core.ProfilerLauncher;
using JetBrains.dotCover.ViewModels.Interface.Dialogs;
using JetBrains.dotCover.ViewModels.Interface.ProfilerController;

namespace JetBrains.dotCover.ViewModels.ProfilerController
{
  /// <summary>
  /// The controller window of one running coverage session, bound to its live status.
  /// </summary>
  public class ProfilerControllerDialogViewModel : IDialogViewModel
  {
    private readonly IProfilerController myProfilerController;
    private readonly IProfilerStatus myProfilerStatus;

    public ProfilerControllerDialogViewModel(IProfilerController profilerController, IProfilerStatus profilerStatus)
    {
      myProfilerController = profilerController;
      myProfilerStatus = profilerStatus;
    }

    /// <summary>
    /// Starts at DotCoverDialogResult.Unknown. Each instance creates its own property, so a request
    /// made on one dialog does not reach another.
    /// </summary>
    public IProperty<DotCoverDialogResult> DialogResultChangeRequested { get; } = new Property<DotCoverDialogResult>("DialogResultChangeRequested", DotCoverDialogResult.Unknown);

    public event PropertyChangedEventHandler PropertyChanged;
  }
}
