// Stand-in for the vendor platform's OccurrencePresentationManager: describes an occurrence as a menu row.
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public class OccurrencePresentationManager
  {
    /// <summary>The occurrence's text and icon (none: the code model's stand-in gives no element an icon).</summary>
    public OccurrenceDescription DescribeOccurrence(IOccurrence occurrence) =>
      new OccurrenceDescription(new JetBrains.UI.RichText.RichText(occurrence.DumpToString() ?? ""), null);

    public sealed class OccurrenceDescription
    {
      public OccurrenceDescription(JetBrains.UI.RichText.RichText text, JetBrains.UI.Icons.IconId icon) { Text = text; Icon = icon; }
      public JetBrains.UI.RichText.RichText Text { get; }
      public JetBrains.UI.Icons.IconId Icon { get; }
    }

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
