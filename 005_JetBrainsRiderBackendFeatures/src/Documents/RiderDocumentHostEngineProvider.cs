/*
 * Chooses which of the two document host engines serves the solution, based on a registry switch.
 * GetEngine passes each request to a switchable provider that resolves the selected engine type
 * from the component container.
 */
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.Util;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Documents
{
  [SolutionComponent]
  public class RiderDocumentHostEngineProvider : IDocumentHostEngineProvider
  {
    private readonly RegistrySwitchableComponentProvider<IDocumentHostEngine, RiderPatchEngineDocumentHostEngine, RiderTextBufferProtocolDocumentHostEngine>
      myComponentProvider;
    /// <summary>
    /// The logger uses the patch engine's category and is handed to the switchable provider.
    /// </summary>
    private static readonly ILogger ourLogger = Logger.GetLogger<RiderPatchEngineDocumentHostEngine>();

    public RiderDocumentHostEngineProvider(IComponentContainer container)
    {
      myComponentProvider =
        new RegistrySwitchableComponentProvider<IDocumentHostEngine, RiderPatchEngineDocumentHostEngine,
          RiderTextBufferProtocolDocumentHostEngine>(
          // Registry key to switch between UTB == false and UTB == true engines
          "rdclient.patch.engine.enabled", ourLogger,
          // Container for resolving engines
          container);
    }

    public IDocumentHostEngine GetEngine()
    {
      // Every call asks the provider again, so the engine returned follows however the provider
      // reads the registry key.
      return myComponentProvider.GetInstance();
    }
  }
}
