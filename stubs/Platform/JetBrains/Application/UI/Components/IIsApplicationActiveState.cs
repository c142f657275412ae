// Stand-in for the vendor platform's IIsApplicationActiveState: whether the IDE's application is the
// active one of the desktop (it changes as the user switches to another application and back).
using JetBrains.DataFlow;

namespace JetBrains.Application.UI.Components
{
  public interface IIsApplicationActiveState
  {
    IProperty<bool> IsApplicationActive { get; }
  }
}
