// Stand-in for the vendor platform's RiderHighlighterPackCreator: sends highlighter descriptions to
// the IDE's registry model in packs.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Rider.Model.HighlighterRegistration;

namespace JetBrains.RdBackend.Common.Features.Daemon.Registration
{
  [ShellComponent]
  public class RiderHighlighterPackCreator
  {
    private const int PackSize = 100;
    private readonly HighlighterRegistrationHostModel myModel;

    public RiderHighlighterPackCreator(HighlighterRegistrationHostModel model) { myModel = model; }

    public void SendPacks(IEnumerable<RiderHighlighterDescription> descriptions)
    {
      foreach (var pack in descriptions.Select(ToModel).Chunk(PackSize))
        myModel.Packs.Fire(new HighlighterPack(pack.ToList()));
    }

    private static HighlighterDescriptionModel ToModel(RiderHighlighterDescription description) =>
      new HighlighterDescriptionModel(description.AttributeId, description.Attribute.GroupId, description.Attribute.EffectType.ToString(), description.Attribute.TransmitUpdates);
  }
}
