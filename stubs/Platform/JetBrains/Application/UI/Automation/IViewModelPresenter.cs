// Stand-in for the vendor platform's IViewModelPresenter: a view that can be shown.
namespace JetBrains.Application.UI.Automation
{
  public interface IViewModelPresenter
  {
    void ShowView()
    {
    }
  }
}
