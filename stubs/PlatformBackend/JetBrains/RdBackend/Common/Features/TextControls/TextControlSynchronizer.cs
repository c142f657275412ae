// Stand-in for the vendor platform's TextControlSynchronizer: what joins a backend editor to the
// IDE's editor model that it stands for.
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.TextControls
{
  public class TextControlSynchronizer
  {
    /// <summary>Where a backend editor keeps its synchronizer.</summary>
    public static readonly Key<TextControlSynchronizer> Key = new Key<TextControlSynchronizer>("TextControlSynchronizer");

    public TextControlSynchronizer(TextControlModel textControlModel) { TextControlModel = textControlModel; }

    public TextControlModel TextControlModel { get; }
  }
}
