/*
 * Turns an EventSetter element into a setter record by reusing XamlEvent's setter parsing and
 * attaching the resource key the caller supplies. Children that are not EventSetters or cannot be
 * resolved yield null, and equality compares serialized element text.
 */
using System.Xml.Linq;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader.Parsing;

internal record XamlEventSetter(
  string EventName,
  string HandlerName,
  [CanBeNull] XamlTypeRef OwnerType,
  [CanBeNull] XamlResourceKey ResourceKey,
  XElement Source)
{
  [CanBeNull]
  internal static XamlEventSetter TryParse(XElement child, XamlResourceKey resourceKey)
  {
    if (XamlEvent.TryParseFromSetter(child) is not { } ev)
      return null;

    return new XamlEventSetter(ev.Name, ev.HandlerName, ev.OwnerType, resourceKey, child);
  }

  public virtual bool Equals(XamlEventSetter other) =>
    other is not null && Source.ToString() == other.Source.ToString();

  public override int GetHashCode() => Source.ToString().GetHashCode();
}
