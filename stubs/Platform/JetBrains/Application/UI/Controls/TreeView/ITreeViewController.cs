// Stand-in for the vendor platform's ITreeViewController: what controls a tree view (its model and selection).

namespace JetBrains.Application.UI.Controls.TreeView
{
  public interface ITreeViewController
  {
  }
}
