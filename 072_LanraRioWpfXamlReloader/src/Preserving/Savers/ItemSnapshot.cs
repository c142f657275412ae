/*
 * Records enough about an item to find an equivalent one again after the tree is rebuilt: its
 * element name, its content, the item itself and a text key. Create fills all four. Matches tries
 * them in that priority order against each candidate, and falls back to reflected text when the
 * identity check fails.
 */
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Preserving.Savers;

public sealed record ItemSnapshot([CanBeNull] string Name, [CanBeNull] object Content, [CanBeNull] object Value, [CanBeNull] string ComparableText)
{
  /// <summary>
  /// Properties are tried in this order, and the first readable public one holding a string wins,
  /// so an item with both Name and Title yields its Name.
  /// </summary>
  static readonly string[] ourSelectionTextPropertyNames = { "Name", "Title", "Text", "Header", "Value" };

  public static ItemSnapshot Create(object item) =>
    new(
      (item as FrameworkElement)?.Name,
      (item as ContentControl)?.Content,
      item,
      TryGetComparableText(item)
    );

  public bool Matches(object candidate)
  {
    // A non-empty name decides alone: a name mismatch returns false without trying content, value
    // or text.
    if (!string.IsNullOrEmpty(Name))
      return candidate is FrameworkElement fe && fe.Name == Name;

    if (Content != null && candidate is ContentControl cc)
      return Equals(cc.Content, Content);

    if (Equals(candidate, Value))
      return true;

    return ComparableText != null && ComparableText == TryGetComparableText(candidate);
  }

  [CanBeNull]
  static string TryGetComparableText(object item)
  {
    if (item is null)
      return null;

    if (item is string comparableText)
      return comparableText;

    if (item is ContentControl { Content: string contentText })
      return contentText;

    foreach (var propertyName in ourSelectionTextPropertyNames)
    {
      var property = item.GetType().GetProperty(propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
      if (property is { CanRead: false })
        continue; // private or weird kind of property, private are typical to internal WPF implementation

      if (property?.GetValue(item) is string text)
        return text;
    }

    return null;
  }
}
