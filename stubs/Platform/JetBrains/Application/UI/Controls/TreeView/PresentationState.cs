// Stand-in for the vendor platform's PresentationState: the state of a tree's node that its presentation may depend on.
namespace JetBrains.Application.UI.Controls.TreeView
{
  public class PresentationState
  {
    public bool Expanded { get; set; }
    public bool Selected { get; set; }
    public bool Focused { get; set; }
  }
}
