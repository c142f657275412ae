// Stand-in for the vendor platform's ITextControlIdHost: the IDE's id of a backend editor.
using JetBrains.Rider.Model;
using JetBrains.TextControl;

namespace JetBrains.RdBackend.Common.Features.TextControls
{
  public interface ITextControlIdHost
  {
    TextControlId GetTextControlId(ITextControl textControl);
  }
}
