/*
 * Builds the edit for one named property from its old and new form, and tells whether an edit
 * touches text content.
 */
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Parsing;

namespace LanraRio.Wpf.XamlReloader.Comparison;

public record PropertyEdit(string Name, EditKind Kind, XamlPropertyValue OldValue, XamlPropertyValue NewValue)
{
  /// <summary>
  /// Returns null when the property is absent on both sides or its values compare equal with ==. A
  /// property only in next is an Insert with a null OldValue, and a property only in prev is a
  /// Delete with a null NewValue.
  /// </summary>
  [CanBeNull]
  public static PropertyEdit TryCreate(string name, [CanBeNull] XamlProperty? prev, [CanBeNull] XamlProperty? next) => (prev, next) switch
  {
    (null, not null) => new PropertyEdit(name, EditKind.Insert, OldValue: null, next.Value),
    (null, null) => null,
    (not null, null) => new PropertyEdit(name, EditKind.Delete, prev.Value, NewValue: null),
    _ when prev.Value == next.Value => null,
    _ => new PropertyEdit(name, EditKind.Update, prev.Value, next.Value)
  };
}

internal static class PropertyEditExtensions
{
  /// <summary>
  /// True when either side is a TextContentAttr or MixedContentAttr; a null side matches neither
  /// pattern, so an Insert is judged by its new value alone.
  /// </summary>
  public static bool AffectsTextContent(this PropertyEdit edit) =>
    edit.OldValue is TextContentAttr or MixedContentAttr || edit.NewValue is TextContentAttr or MixedContentAttr;
}
