// Stand-in for the vendor platform's PopupIndicatorController: the alt-enter handler of a client
// that runs the action of a popup indicator (a host; the code model's actions are not here).
using JetBrains.Application.DataContext;
using JetBrains.MelbeTra.Feature.Services.Intentions;

namespace JetBrains.MelbeTra.Intentions.Bulbs
{
  public class PopupIndicatorController : IAltEnterHandler
  {
    public bool HandleAction(IDataContext context) => false;
  }
}
