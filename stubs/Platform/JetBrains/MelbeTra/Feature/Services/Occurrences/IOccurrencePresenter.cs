// Stand-in for the vendor platform's IOccurrencePresenter: how the occurrences of one kind show in a menu.
using JetBrains.Application.UI.Controls.JetPopupMenu;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public interface IOccurrencePresenter
  {
    /// <summary>Describes the occurrence in the menu's row; false when it cannot.</summary>
    bool Present(IMenuItemDescriptor descriptor, IOccurrence occurrence, OccurrencePresentationOptions occurrencePresentationOptions);
    bool IsApplicable(IOccurrence occurrence);
  }
}
