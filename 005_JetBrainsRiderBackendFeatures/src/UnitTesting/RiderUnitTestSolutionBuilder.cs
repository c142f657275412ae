/*
 * Customizes the build that runs before unit tests by supplying request settings that carry the
 * version of Rider's current build tool. Everything else is inherited from the base builder, which
 * receives the lifetime, solution, locks and solution builder unchanged.
 */
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders;
using JetBrains.RdBackend.Common.Features.Toolset;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Execution.Launch.Stages;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
    [SolutionComponent]
    internal class RiderUnitTestSolutionBuilder : UnitTestSolutionBuilder
    {
        private readonly RiderSolutionToolset myRiderSolutionToolset;
        public RiderUnitTestSolutionBuilder(Lifetime lifetime,
                                            ISolution solution,
                                            IShellLocks shellLocks,
                                            ISolutionBuilder solutionBuilder,
                                            RiderSolutionToolset riderSolutionToolset)
            : base(lifetime, solution, shellLocks, solutionBuilder)
        {
            myRiderSolutionToolset = riderSolutionToolset;
        }
        
        /// <summary>
        /// The tool is queried on every request, so a toolset change is picked up for the next
        /// build. When no tool is found, a default-constructed version is sent instead of null. The
        /// WholeSolution flag of the target projects is passed through unchanged.
        /// </summary>
        protected override SolutionBuilderRequestAdvancedSettings GetRequestAdvancedSettings(ProjectsToBuild targetProjects)
        {
            var buildTool = myRiderSolutionToolset.GetBuildTool();
            return new SolutionBuilderRequestAdvancedSettings(
                buildTool?.Version ?? new JetBrains.Util.Version2(), true, false, null, targetProjects.WholeSolution);
        }
    }
}
