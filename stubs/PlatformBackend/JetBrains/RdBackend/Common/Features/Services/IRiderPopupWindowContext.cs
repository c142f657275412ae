// Stand-in for the vendor platform's IRiderPopupWindowContext: a popup's place that the IDE knows how to
// show, as the protocol's model has it.
using JetBrains.Rider.Model.Popups;

namespace JetBrains.RdBackend.Common.Features.Services
{
  public interface IRiderPopupWindowContext
  {
    RdPopupWindowContextBase MapToRdModel();
  }
}
