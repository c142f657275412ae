/*
 * Computes the difference between two parsed versions of one XAML element. TryCreate chooses the
 * edit kind from which sides exist and whether the type changed. When the type is the same,
 * TryCreateUpdate compares properties, events and children by name or key. It hands each pair to
 * that item's own factory. A null result means nothing changed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;

namespace LanraRio.Wpf.XamlReloader.Comparison;

[SuppressMessage("MelbeTra", "ParameterHidesMember")]
public record ElementEdit(
  ElementKey Key,
  EditKind Kind,
  [CanBeNull] XamlElement Prev,
  [CanBeNull] XamlElement Next,
  [CanBeNull] NameEdit NameEdit,
  PropertyEdit[] PropertyEdits,
  EventEdit[] EventEdits,
  ChildEdit[] ChildEdits)
{
  [CanBeNull]
  public static ElementEdit TryCreate(ElementKey key, [CanBeNull] XamlElement prev, [CanBeNull] XamlElement next)
  {
    switch ((prev, next))
    {
      // An edit needs at least one side to describe, so having neither throws.
      case (null, null):
        throw new InvalidOperationException($"Both prev and next elements are null for key {key}");

      // An insert compares next's properties and events against empty sets, so each one becomes
      // its own Insert edit. No child edits are made.
      case (null, not null):
        return new(
          key,
          EditKind.Insert,
          null,
          next,
          NameEdit.TryCreate(null, next.XName),
          CreatePropertyEdits([], next.Properties).ToArray(),
          CreateEventEdits([], next.Events).ToArray(),
          []);

      // A delete records only the removed element and its name, without per-member removals.
      case (not null, null):
        return new(
          key,
          EditKind.Delete,
          prev,
          null,
          NameEdit.TryCreate(prev.XName, null),
          [],
          [],
          []);

      // A changed type lists all of next's properties and events as new instead of comparing them
      // with prev's.
      case var (p, n) when p.Type != n.Type:
        return new(
          key,
          EditKind.Replace,
          prev,
          next,
          NameEdit.TryCreate(prev.XName, next.XName),
          CreatePropertyEdits([], next.Properties).ToArray(),
          CreateEventEdits([], next.Events).ToArray(),
          []);
    }

    return TryCreateUpdate(key, prev, next);
  }

  [CanBeNull]
  private static ElementEdit TryCreateUpdate(ElementKey key, XamlElement prev, XamlElement next)
  {
    var propertyEdits = CreatePropertyEdits(prev.Properties, next.Properties).ToArray();
    var eventEdits = CreateEventEdits(prev.Events, next.Events).ToArray();
    var childEdits = CreateChildEdits(prev.Children, next.Children).ToArray();
    var nameEdit = NameEdit.TryCreate(prev.XName, next.XName);
    // Null when nothing differs, so callers can skip unchanged elements.
    if (propertyEdits.Length == 0 && eventEdits.Length == 0 && childEdits.Length == 0 && nameEdit == null)
      return null;

    return new(key, EditKind.Update, prev, next, nameEdit, propertyEdits, eventEdits, childEdits);
  }

  private static IEnumerable<PropertyEdit> CreatePropertyEdits(IEnumerable<XamlProperty> prev, IEnumerable<XamlProperty> next)
  {
    // ToDictionary throws if one side repeats a name. Names are visited prev-first. A side missing
    // a name is left null by TryGetValue, so the factory sees an insert or a delete.
    var prevMap = prev.ToDictionary(p => p.Name);
    var nextMap = next.ToDictionary(p => p.Name);
    foreach (var name in prevMap.Keys.Concat(nextMap.Keys).Distinct())
    {
      prevMap.TryGetValue(name, out var oldProp);
      nextMap.TryGetValue(name, out var newProp);
      if (PropertyEdit.TryCreate(name, oldProp, newProp) is { } edit)
        yield return edit;
    }
  }

  private static IEnumerable<EventEdit> CreateEventEdits(IEnumerable<XamlEvent> prev, IEnumerable<XamlEvent> next)
  {
    var prevMap = prev.ToDictionary(e => e.Name);
    var nextMap = next.ToDictionary(e => e.Name);
    foreach (var name in prevMap.Keys.Concat(nextMap.Keys).Distinct())
    {
      prevMap.TryGetValue(name, out var oldEvent);
      nextMap.TryGetValue(name, out var newEvent);
      if (EventEdit.TryCreate(name, oldEvent, newEvent) is { } edit)
        yield return edit;
    }
  }

  private static IEnumerable<ChildEdit> CreateChildEdits(IEnumerable<XamlChild> prev, IEnumerable<XamlChild> next)
  {
    // Maps each child key to its position. A key present at index 2 in prev but absent from next
    // gives (2, null). Create may yield several edits per key.
    var prevMap = prev.Select((c, i) => (c.Key, i)).ToDictionary(x => x.Key, x => (int?)x.i);
    var nextMap = next.Select((c, i) => (c.Key, i)).ToDictionary(x => x.Key, x => (int?)x.i);
    foreach (var key in prevMap.Keys.Concat(nextMap.Keys).Distinct())
    {
      prevMap.TryGetValue(key, out var oldIndex);
      nextMap.TryGetValue(key, out var newIndex);
      foreach (var edit in ChildEdit.Create(key, oldIndex, newIndex))
        yield return edit;
    }
  }
}
