// Stand-in for the vendor platform's factories of the tool windows' controls (toolbars, scrollable panels, splitters,
// text controls, plain buttons and rich texts) and their looks: the IDE draws them, so borders and colours are the
// IDE's own here.
using System;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.RichText;
using JetBrains.Util.Media;

namespace JetBrains.IDE.UI.Extensions
{
  public static partial class BeControls
  {
    public static BeTextControl GetTextControl(string text, bool isSingleLine)
    {
      var control = new BeTextControl(isSingleLine);
      control.Text.Value = text;
      return control;
    }

    public static BeButton GetButton(string text, Lifetime lifetime, Action action) => GetButton(text.GetBeLabel(), lifetime, action);

    public static BeToolbar GetToolbar(BeControl title, BeDock dock)
    {
      var toolbar = new BeToolbar(dock);
      toolbar.Title.Value = title;
      return toolbar;
    }

    public static BeScrollablePanel GetScrollablePanel(BeControl content)
    {
      var panel = new BeScrollablePanel();
      panel.Content.Value = content;
      return panel;
    }

    public static BeSplitter GetSplitControl(BeControl first, BeControl second, float proportion, bool isVertical)
    {
      var splitter = new BeSplitter(proportion, isVertical);
      splitter.First.Value = first;
      splitter.Second.Value = second;
      return splitter;
    }

    /// <summary>A text in the font style and colour given (the IDE's own look here).</summary>
    public static BeControl GetRichText(string text, JetFontStyles fontStyle, JetRgbaColor color, object tooltip, bool wrap) =>
      text.ToModelRichText().GetBeRichText(tooltip, wrap);
  }

  public static class BePanelsEx
  {
    public static BeToolbar AddButton(this BeToolbar toolbar, BeControl icon, string tooltip, Action action, Lifetime lifetime)
    {
      toolbar.Items.Add(BeControls.GetButton(icon, lifetime, action));
      return toolbar;
    }

    public static T WithLineBorder<T>(this T control) where T : BeControl => control;

    public static T WithColor<T>(this T control, JetRgbaColor color) where T : BeControl => control;
  }
}
