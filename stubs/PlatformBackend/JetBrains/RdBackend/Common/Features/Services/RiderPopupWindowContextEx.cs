// Stand-in for the vendor platform's test whether a popup's place is one the IDE knows how to show.
using JetBrains.Application.UI.PopupLayout;

namespace JetBrains.RdBackend.Common.Features.Services
{
  public static class RiderPopupWindowContextEx
  {
    public static bool IsRiderCustomized(this PopupWindowContext context) => context is IRiderPopupWindowContext;
  }
}
