/*
 * Default alternate-output provider: it says no project can have alternate output and gives no
 * output path. Its PathsChanged signal lives as long as the given lifetime and is not fired by
 * this class.
 */
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
    [SolutionComponent]
    public class DefaultRiderAlternateProjectOutputProvider : IRiderAlternateProjectOutputProvider
    {
        public DefaultRiderAlternateProjectOutputProvider(Lifetime lifetime)
        {
            PathsChanged = new SimpleSignal(lifetime, "DefaultRiderAlternateProjectOutputProvider.PathsChanged");
        }

        public virtual bool ProjectCanHaveAlternateOutput(IProject project)
        {
            // Virtual, so a derived provider can opt projects in.
            return false;
        }

        public virtual bool TryGetProjectOutputFilePath(IProject project, out FileSystemPath outputFilePath)
        {
            // The out path is null whenever the result is false.
            outputFilePath = null;
            return false;
        }

        public ISimpleSignal PathsChanged { get; }
    }
}
