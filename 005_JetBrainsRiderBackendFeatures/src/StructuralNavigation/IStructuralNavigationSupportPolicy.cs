/*
 * Decides, for each text control, whether structural navigation is enabled in it.
 */
using JetBrains.TextControl;

namespace JetBrains.Rider.Backend.Features.StructuralNavigation
{
  public interface IStructuralNavigationSupportPolicy
  {
    bool IsEnabled(ITextControl textControl);
  }
}
