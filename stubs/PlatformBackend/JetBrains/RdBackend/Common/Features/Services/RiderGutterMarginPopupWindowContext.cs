// Stand-in for the vendor platform's RiderGutterMarginPopupWindowContext: a popup that opens at a line of the editor's gutter.
using JetBrains.Application.UI.PopupLayout;
using JetBrains.TextControl;

namespace JetBrains.RdBackend.Common.Features.Services
{
  public class RiderGutterMarginPopupWindowContext : PopupWindowContext
  {
    public RiderGutterMarginPopupWindowContext(DocOffset offset) { Offset = offset; }
    public DocOffset Offset { get; }
  }
}
