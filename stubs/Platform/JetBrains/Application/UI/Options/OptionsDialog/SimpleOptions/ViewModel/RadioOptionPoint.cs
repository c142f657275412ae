// Stand-in for the vendor platform's RadioOptionPoint: one value that an option offers, with its
// text and tooltip.
namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions.ViewModel
{
  public class RadioOptionPoint
  {
    public RadioOptionPoint(object value, string text, string toolTip = null)
    {
      Value = value;
      Text = text;
      ToolTip = toolTip;
    }

    public object Value { get; }
    public string Text { get; }
    public string ToolTip { get; }
  }
}
