// Stand-in for the vendor platform's application active state of the shell: the application starts
// active; the desktop (the IDE's window, not here) tells when it is left and activated again.
using JetBrains.DataFlow;

namespace JetBrains.Application.UI.Components
{
  [JetBrains.Application.ShellComponent]
  public class IsApplicationActiveState : IIsApplicationActiveState
  {
    public IProperty<bool> IsApplicationActive { get; } = new Property<bool>("IsApplicationActive", true);
  }
}
