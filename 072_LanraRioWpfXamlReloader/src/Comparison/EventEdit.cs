/*
 * Compares one named event's handler between two versions of an element. It yields Insert, Delete
 * or Update, or null when both sides are absent or the handler name is unchanged.
 */
using JetBrains.Annotations;
using LanraRio.Wpf.XamlReloader.Parsing;

namespace LanraRio.Wpf.XamlReloader.Comparison;

public record EventEdit(
  string EventName,
  EditKind Kind,
  XamlTypeRef OwnerType,
  [CanBeNull] string OldHandlerName,
  [CanBeNull] string NewHandlerName)
{
  [CanBeNull]
  public static EventEdit TryCreate(string name, [CanBeNull] XamlEvent prev, [CanBeNull] XamlEvent next)
  {
    switch ((prev, next))
    {
      case (null, not null):
        return new(name, EditKind.Insert, next.OwnerType, null, next.HandlerName);

      case (not null, null):
        return new(name, EditKind.Delete, prev.OwnerType, prev.HandlerName, null);

      case ({ } p, { } n) when p.HandlerName != n.HandlerName:
        // An update takes the owner type from the new event.
        return new(name, EditKind.Update, next.OwnerType, prev.HandlerName, next.HandlerName);

      default:
        return null;
    }
  }
}
