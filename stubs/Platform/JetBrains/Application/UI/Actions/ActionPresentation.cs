// Stand-in for the vendor platform's ActionPresentation: how the IDE shows an action.
using JetBrains.UI.Icons;

namespace JetBrains.Application.UI.Actions
{
  public class ActionPresentation
  {
    public string Text { get; set; }
    public bool Visible { get; set; } = true;
    public IconId Image { get; set; }
    public DisplayStyles DisplayStyle { get; set; }

    /// <summary>Whether a toolbar shows the action's text, its icon or both.</summary>
    public enum DisplayStyles
    {
      Default,
      Text,
      Image,
      ImageAndText
    }
  }
}
