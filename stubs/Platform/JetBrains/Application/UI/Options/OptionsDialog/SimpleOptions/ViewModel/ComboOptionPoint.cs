// Stand-in for the vendor platform's point of a combo box of a simple options page: a value, its
// tooltip, and whether it is the one that the box falls back to (with the words before it then).
namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel
{
  public class ComboOptionPoint
  {
    public ComboOptionPoint(string text, string toolTip = "", bool isFallbackValue = false, string fallbackPrefix = "")
    {
      Text = text;
      ToolTip = toolTip;
      IsFallbackValue = isFallbackValue;
      FallbackPrefix = fallbackPrefix;
    }

    public string Text { get; }
    public string ToolTip { get; }
    public bool IsFallbackValue { get; }
    public string FallbackPrefix { get; }
  }
}
