// Stand-in for the vendor platform's IWindowOwner: the window that a dialog belongs to.
namespace JetBrains.Application.UI.Controls
{
  public interface IWindowOwner
  {
  }
}
