// Stand-in for the vendor platform's TextControlEx: the IDE's id of a backend editor, kept on the
// editor by the text control host that created it, and its synchronizer with the IDE's editor model.
using JetBrains.Rider.Model;
using JetBrains.TextControl;

namespace JetBrains.RdBackend.Common.Features.TextControls
{
  public static class TextControlEx
  {
    public static TextControlId GetTextControlId(this ITextControl textControl) => textControl.GetData(TextControlHostBase.TextControlModelIdKey);

    /// <summary>The IDE's id of a backend editor that stands for one of the IDE's editors.</summary>
    public static TextControlId GetTextControlId_NotNull(this ITextControl textControl) =>
      textControl.GetTextControlId() ?? throw new System.InvalidOperationException("The editor stands for no editor of the IDE");

    /// <summary>The synchronizer of a backend editor with the IDE's editor model; null for an editor that stands for none.</summary>
    public static TextControlSynchronizer GetTextControlSynchronizer(this ITextControl textControl) => textControl.GetData(TextControlSynchronizer.Key);
  }
}
