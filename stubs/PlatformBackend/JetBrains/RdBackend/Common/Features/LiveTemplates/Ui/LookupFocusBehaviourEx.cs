// Stand-in for the vendor platform's LookupFocusBehaviourEx: a lookup's focus as the protocol tells it.
using JetBrains.MelbeTra.Feature.Services.Lookup;
using JetBrains.Rider.Model;

namespace JetBrains.RdBackend.Common.Features.LiveTemplates.Ui
{
  public static class LookupFocusBehaviourEx
  {
    public static LookupFocusBehaviourModel ToModelFocusBehaviour(this LookupFocusBehaviour behaviour) => behaviour switch
    {
      LookupFocusBehaviour.Hard => LookupFocusBehaviourModel.Hard,
      LookupFocusBehaviour.Soft => LookupFocusBehaviourModel.Soft,
      _ => LookupFocusBehaviourModel.Normal
    };
  }
}
