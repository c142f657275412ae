/*
 * Forwards the front end's NuGet folder-tab activity to the base tool window observer, by
 * subscribing the inherited SetFolderTabIsActive to the protocol's FolderTabIsActive property.
 */
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Rd.Tasks;

namespace JetBrains.Rider.Backend.Features.NuGet.ToolWindow
{
    [SolutionComponent]
    public class RiderNuGetToolWindowObserver : JetBrains.ProjectModel.NuGet.ToolWindow.NuGetToolWindowObserver
    {
        private readonly SolutionModel mySolutionModel;

        /// <summary>
        /// The host is looked up from the current solution on every access rather than being
        /// cached.
        /// </summary>
        private RdNuGetHost RdHost => mySolutionModel.GetCurrentSolution().GetNuGetHost();

        public RiderNuGetToolWindowObserver(Lifetime lifetime, SolutionModel solutionModel) : base(lifetime)
        {
            mySolutionModel = solutionModel;
            // The subscription lasts as long as the lifetime passed to the constructor.
            RdHost.FolderTabIsActive.Advise(lifetime, SetFolderTabIsActive);
        }
    }
}
