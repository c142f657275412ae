// Stand-in for the vendor platform's IAltEnterModelAdapter: the other side's popup of the actions at
// the caret, and its request for it.
using JetBrains.Collections.Viewable;
using JetBrains.Rider.Model.Popups;

namespace JetBrains.RdBackend.Common.Features.Intentions
{
  public interface IAltEnterModelAdapter
  {
    IViewableProperty<IRdPopupMenuModel> AltEnterPopup { get; }
    IViewableProperty<bool> AltEnterPopupRequested { get; }
  }
}
