// Stand-in for the vendor platform's RiderPopupWindowContextStub: a popup's place that the IDE gave with a request, which
// the backend hands back to the IDE as it came.
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Rider.Model.Popups;

namespace JetBrains.RdBackend.Common.Features.Services
{
  public class RiderPopupWindowContextStub : PopupWindowContext, IRiderPopupWindowContext
  {
    private readonly RdPopupWindowContextBase myModel;

    public RiderPopupWindowContextStub(RdPopupWindowContextBase model) => myModel = model;

    public RdPopupWindowContextBase MapToRdModel() => myModel;
  }
}
