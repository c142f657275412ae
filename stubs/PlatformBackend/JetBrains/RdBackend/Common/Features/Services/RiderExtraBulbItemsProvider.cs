// Stand-in for the vendor platform's RiderExtraBulbItemsProvider: its place in the bulb menu of the IDE's
// own actions offered on Alt+Enter (the IDE lists those actions).
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;

namespace JetBrains.RdBackend.Common.Features.Services
{
  public static class RiderExtraBulbItemsProvider
  {
    public static readonly IAnchor AltEnterGotoActionAnchor = new InvisibleAnchor(null);
  }
}
