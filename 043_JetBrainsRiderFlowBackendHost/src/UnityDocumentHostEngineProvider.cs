/*
 * Supplies the solution's document host engine by resolving the Unity text-buffer protocol engine
 * from the solution on each GetEngine call; no reference is cached in this class.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;

namespace JetBrains.RiderFlow.BackendHost
{
    [SolutionComponent]
    internal class UnityDocumentHostEngineProvider : IDocumentHostEngineProvider
    {
        private readonly ISolution mySolution;

        public UnityDocumentHostEngineProvider(ISolution solution)
        {
            mySolution = solution;
        }

        public IDocumentHostEngine GetEngine()
        {
            return mySolution.GetComponent<UnityTextBufferProtocolDocumentHostEngine>();
        }
    }
}
