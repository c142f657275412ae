/*
 * Tracks whether the highlighter registry exchange with the connected Unity-side client is done,
 * and publishes this in the inherited myRegistryReady flag. Each time the connection comes alive,
 * the registration model is set up, and the flag drops to false when that connection ends. The
 * first DefaultRegistryModel request sends the collected highlighter registry. A cached registry,
 * a repeated default request or an unknown request sends nothing, but every request still marks
 * the registry ready.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.Rider.Model.HighlighterRegistration;
using JetBrains.Util;

namespace JetBrains.RiderFlow.BackendHost
{
  [SolutionComponent]
  public class UnityHighlighterRegistrationHost : HighlighterRegistrationHostBase
  {
    /// <summary>
    /// Set once the default registry has been sent and never reset here, so after a reconnect
    /// another default request only logs a warning.
    /// </summary>
    private bool myBuildModel;

    public UnityHighlighterRegistrationHost(Lifetime lifetime, ILogger logger, UnityProtocolController protocolController, RiderHighlighterCollectorHost highlighterCollector, RiderHighlighterPackCreator packCreator) : base(logger)
    {
      ReactiveEx.WhenTrue(protocolController.UnityConnectionAlive, lifetime, connectionLifetime =>
      {
        connectionLifetime.Bracket(() => { InitRegistrationModel(lifetime, logger, protocolController.GetModel<HighlighterRegistrationHostModel>(), highlighterCollector, packCreator); }, () => { myRegistryReady.Value = false; });
      });
    }

    private void InitRegistrationModel(Lifetime lifetime, ILogger logger, HighlighterRegistrationHostModel registrationHostModel, RiderHighlighterCollectorHost highlighterCollector, RiderHighlighterPackCreator packCreator)
    {
      registrationHostModel.Registry.Advise(lifetime, (registry =>
      {
        if (!(registry is CachedRegistryModel))
        {
          if (registry is DefaultRegistryModel defaultRegistryModel)
          {
            if (!myBuildModel)
            {
              myBuildModel = true;
              SendHighlighterRegistry(highlighterCollector, packCreator, defaultRegistryModel);
            }
            else
            {
              logger.Warn($"RiderFlow Frontend send second default registry request, it should be sent only once");
            }
          }
          else
          {
            logger.Warn("Received an unknown request for Highlighter Registry transferring. Ignoring");
          }
        }

        myRegistryReady.Value = true;
      }));

      // Signals to the other side that the backend is now listening for registry requests.
      registrationHostModel.BackendReady.Value = true;
    }
  }
}
