// Stand-in for the vendor platform's IViewModelPresenter: a view that can be shown.
namespace JetBrains.Application.UI.Automation
{
  public interface IViewModelPresenter
  {
    void ShowView()
    {
    }

    /// <summary>Binds the view to its view model for the lifetime given.</summary>
    void Bind(JetBrains.Lifetimes.ILifetime lifetime)
    {
    }
  }
}
