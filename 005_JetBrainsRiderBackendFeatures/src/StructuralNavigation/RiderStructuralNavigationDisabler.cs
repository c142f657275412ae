/*
 * Answers, for each editor, whether structural navigation must be turned off by negating the
 * shared support check from the project file type services, overriding the base disabler's answer
 * as a shell-wide component.
 */
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.FileTypes;
using JetBrains.MelbeTra.Feature.Services.StructuralNavigation;
using JetBrains.TextControl;

namespace JetBrains.Rider.Backend.Features.StructuralNavigation
{
    [ShellComponent]
    public class RiderStructuralNavigationDisabler : VsStructuralNavigationDisabler
    {
        private readonly IProjectFileTypeServices myProjectFileTypeServices;

        public RiderStructuralNavigationDisabler(
            IProjectFileTypeServices projectFileTypeServices)
        {
            myProjectFileTypeServices = projectFileTypeServices;
        }

        public override bool IsDisabled(ITextControl textControl)
        {
            // Enabled maps to not disabled, so a document with no solution or no PSI source file
            // counts as disabled.
            return !myProjectFileTypeServices.IsStructuralNavigationEnabled(textControl);
        }
    }
}
