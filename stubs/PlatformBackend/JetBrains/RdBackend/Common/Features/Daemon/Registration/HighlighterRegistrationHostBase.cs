// Stand-in for the vendor platform's HighlighterRegistrationHostBase: builds the registry of the
// highlighters that the backend shows and sends it to the IDE, whole or but what the IDE knows.
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.Rider.Model.HighlighterRegistration;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Daemon.Registration
{
  public abstract class HighlighterRegistrationHostBase
  {
    protected readonly ILogger myLogger;
    protected readonly IViewableProperty<bool> myRegistryReady = new ViewableProperty<bool>(false);

    protected HighlighterRegistrationHostBase(ILogger logger) { myLogger = logger; }

    public IReadonlyProperty<bool> RegistryReady => myRegistryReady;

    protected void BuildHighlighterRegistry(RiderHighlighterCollectorHost collector, RiderHighlighterPackCreator packCreator) =>
      packCreator.SendPacks(collector.CollectDescriptions().GetDescriptions());

    protected void SendHighlighterRegistry(RiderHighlighterCollectorHost collector, RiderHighlighterPackCreator packCreator, DefaultRegistryModel registry)
    {
      var known = registry.KnownAttributeIds.ToHashSet();
      packCreator.SendPacks(collector.CollectDescriptions().GetDescriptions().Where(description => !known.Contains(description.AttributeId)));
    }
  }
}
