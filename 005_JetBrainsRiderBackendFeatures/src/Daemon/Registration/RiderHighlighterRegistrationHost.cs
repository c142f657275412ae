/*
 * Handles the frontend's single highlighter registry request on the shared protocol model.
 * Depending on the kind of registry model received, it either builds the highlighter registry or
 * sends it back using the collector and pack creator. It then sets the registry ready flag.
 * BackendReady is set during construction, once the handler is attached.
 */
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.HighlighterRegistration;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Daemon.Registration
{
  [ShellComponent]
  public class RiderHighlighterRegistrationHost : HighlighterRegistrationHostBase
  {
    /// <summary>
    /// All setup runs in the constructor; the base class receives only the logger.
    /// </summary>
    public RiderHighlighterRegistrationHost(Lifetime lifetime,
      ILogger logger,
      HighlighterRegistrationHostModel registrationHostModel,
      RiderHighlighterCollectorHost highlighterCollector,
      RiderHighlighterPackCreator packCreator)
      : base(logger)
    {
      InitRegistrationModel(lifetime, logger, registrationHostModel, highlighterCollector, packCreator);
    }

    private void InitRegistrationModel(Lifetime lifetime,
      ILogger logger,
      HighlighterRegistrationHostModel registrationHostModel,
      RiderHighlighterCollectorHost highlighterCollector,
      RiderHighlighterPackCreator packCreator)
    {
      registrationHostModel.Registry.AdviseOnce(lifetime,
        registry =>
        {
          switch (registry)
          {
            // Full highlighter registry building request.
            case CachedRegistryModel _:
              BuildHighlighterRegistry(highlighterCollector, packCreator);
              break;
            // Use cached registry data. Backend should push its own back to Frontend.
            case DefaultRegistryModel registryModel:
              SendHighlighterRegistry(highlighterCollector, packCreator, registryModel);
              break;
            // Unknown registry kinds are only logged, but the ready flag below is still set.
            default:
              myLogger.Warn("Received an unknown request for Highlighter Registry transferring. Ignoring");
              break;
          }

          // Both full highlighter registry and cached highlighter registry are set, backend is ready.
          myRegistryReady.Value = true;
        });
      // Set after the handler is attached, so the handler is already in place when the frontend
      // sees the backend as ready.
      registrationHostModel.BackendReady.Value = true;
    }
  }
}
