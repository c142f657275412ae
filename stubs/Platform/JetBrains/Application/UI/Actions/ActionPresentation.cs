// Stand-in for the vendor platform's ActionPresentation: how the IDE shows an action.
using JetBrains.UI.Icons;

namespace JetBrains.Application.UI.Actions
{
  public class ActionPresentation
  {
    public string Text { get; set; }
    public bool Visible { get; set; } = true;
    public IconId Image { get; set; }
  }
}
