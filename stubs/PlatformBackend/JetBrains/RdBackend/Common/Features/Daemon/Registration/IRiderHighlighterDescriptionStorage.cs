// Stand-in for the vendor platform's IRiderHighlighterDescriptionStorage: the highlighters that the
// backend registered.
using System.Collections.Generic;

namespace JetBrains.RdBackend.Common.Features.Daemon.Registration
{
  public interface IRiderHighlighterDescriptionStorage
  {
    IReadOnlyList<RiderHighlighterDescription> GetDescriptions();
  }
}
