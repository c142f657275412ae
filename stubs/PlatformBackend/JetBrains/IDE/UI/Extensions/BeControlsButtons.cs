// Stand-in for the vendor platform's BeControls (its buttons whose action is given later).
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.IDE.UI.Extensions
{
  public static partial class BeControls
  {
    /// <summary>A button of the content (a text or an icon), whose clicks the caller handles.</summary>
    public static BeButton GetButton(BeControl content, Lifetime lifetime)
    {
      var button = new BeButton();
      button.Content.Value = content;
      return button;
    }
  }
}
