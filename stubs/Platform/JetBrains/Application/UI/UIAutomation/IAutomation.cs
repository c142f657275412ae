// Stand-in for the vendor platform's IAutomation: a view model that a view shows.
namespace JetBrains.Application.UI.UIAutomation
{
  public interface IAutomation
  {
  }
}
