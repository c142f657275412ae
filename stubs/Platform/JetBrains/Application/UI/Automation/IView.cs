// Stand-in for the vendor platform's IView: a view of a view model of the type given.
namespace JetBrains.Application.UI.Automation
{
  public interface IView<in TViewModel>
  {
  }
}
