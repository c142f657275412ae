// Stand-in for the vendor platform's VsStructuralNavigationDisabler: tells whether structural
// navigation is off in an editor.
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.StructuralNavigation
{
  public abstract class VsStructuralNavigationDisabler
  {
    public abstract bool IsDisabled(ITextControl textControl);
  }
}
