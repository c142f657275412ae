/*
 * Opens a window where the user can control a running profiler, given its controller and status.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.dotCover.Core.ProfilerLauncher;
using JetBrains.dotCover.Core.Util;
using JetBrains.dotCover.ViewModels.Interface;
using JetBrains.dotCover.ViewModels.Interface.Dialogs;
using JetBrains.dotCover.ViewModels.Interface.ProfilerController;
using JetBrains.dotCover.ViewModels.ProfilerController;

namespace JetBrains.dotCover.EntryPoints.Common.Assembler
{
    [ShellComponent(Instantiation.DemandAnyThreadSafe)]
    public class ProfilerControllerPresentation : IProfilerControllerPresentation
    {
        private readonly IDotCoverDialogService myDialogService;

        public ProfilerControllerPresentation([NotNull] IDotCoverDialogService dialogService)
        {
            // A null dialog service fails at construction with ArgumentNullException, not later
            // when a window is shown.
            myDialogService = dialogService ?? throw new ArgumentNullException("dialogService");
        }

        public void ShowController(IProfilerController profilerController, IProfilerStatus profilerStatus)
        {
            // Both arguments are asserted before the view model is built from them.
            profilerController.AssertNotNull("profilerController");
            profilerStatus.AssertNotNull("profilerStatus");
            var dialog = new ProfilerControllerDialogViewModel(profilerController, profilerStatus);

            // The window is shown with ShowWindow rather than ShowDialog, so there is no accept or
            // cancel result and the method returns nothing.
            myDialogService.ShowWindow(dialog);
        }
    }
}
