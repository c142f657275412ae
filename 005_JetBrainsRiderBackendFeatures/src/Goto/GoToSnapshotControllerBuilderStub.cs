/*
 * Registers a solution component for IGoToSnapshotControllerBuilder whose Create returns null for
 * any lifetime; subclasses can override Create to supply a controller.
 */
using JetBrains.ProjectModel;
using JetBrains.Lifetimes;
using JetBrains.Application.UI.Controls.GotoByName;

namespace JetBrains.Rider.Backend.Features.Goto
{
    [SolutionComponent]
    public class GoToSnapshotControllerBuilderStub : IGoToSnapshotControllerBuilder
    {
        public virtual GotoByNameController Create(Lifetime lifetime)
        {
            return null;
        }
    }
}
