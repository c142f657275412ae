/*
 * Compares two parsed XAML models element by element, using the keys of their element
 * dictionaries, and keeps one edit for each key that differs. Create rejects models whose roots
 * have different types, then runs the lazy Find sequence once into an array that backs both Edits
 * and the by-kind lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;

namespace LanraRio.Wpf.XamlReloader.Comparison;

internal class XamlDiff(ICollection<ElementEdit> edits)
{
  public ICollection<ElementEdit> Edits { get; } = edits;

  /// <summary>
  /// Built once in the constructor; ToLookup copies the groups, so later changes to the edits
  /// collection do not show here.
  /// </summary>
  public ILookup<EditKind, ElementEdit> EditsByKind { get; } = edits.ToLookup(e => e.Kind);

  public static XamlDiff Create(XamlModel prev, XamlModel next)
  {
    if (prev.Root.Type != next.Root.Type)
      throw new InvalidOperationException("Root element types do not match");

    // ToArray runs the lazy Find once, so Edits and EditsByKind share the same edit instances.
    return new XamlDiff(Find(prev, next).ToArray());
  }

  /// <summary>Detects structural differences between <paramref name="prev"/> and <paramref name="next"/>.</summary>
  private static IEnumerable<ElementEdit> Find(XamlModel prev, XamlModel next)
  {
    // Keys from either model, each visited once, so a key present in only one model still reaches
    // ElementEdit.TryCreate.
    foreach (var key in prev.Elements.Keys.Concat(next.Elements.Keys).Distinct())
    {
      // A missing key leaves the out variable at its default of null, which is passed on as the
      // absent side.
      prev.Elements.TryGetValue(key, out var prevElement);
      next.Elements.TryGetValue(key, out var nextElement);

      if (ElementEdit.TryCreate(key, prevElement, nextElement) is { } edit)
        yield return edit;
    }
  }
}
