// Stand-in for the vendor platform's ActionPresentation: how an action is shown (its text and
// whether it is shown).
namespace JetBrains.Application.UI.Actions
{
  public class ActionPresentation
  {
    public string Text { get; set; }
    public bool Visible { get; set; } = true;
  }
}
