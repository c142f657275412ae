// Stand-in for the vendor platform's OccurrencePresentationManager: describes an occurrence as a menu row.
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public class OccurrencePresentationManager
  {
    public static readonly OccurrencePresentationManager Instance = new OccurrencePresentationManager();

    /// <summary>Sets the row's text to the occurrence's; false when the occurrence has none.</summary>
    public bool DescribeOccurrence(MenuItemDescriptor descriptor, IOccurrence occurrence)
    {
      var text = occurrence.DumpToString();
      if (text == null) return false;
      descriptor.Text = text;
      return true;
    }
  }
}
