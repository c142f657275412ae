// Stand-in for the vendor platform's AAutomation: the base of the view models that a view shows.
namespace JetBrains.Application.UI.UIAutomation
{
  public abstract class AAutomation
  {
  }
}
