/*
 * Predefined filter instances for the code structure view, with one nested class per filter kind.
 * Each class exposes two shared readonly instances built from the same id string: one with the
 * flag set to true, the other to false. Callers pick a state by choosing a field rather than
 * constructing Filter objects themselves.
 */
using JetBrains.Annotations;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.CodeStructure;

public static class RiderCodeStructureFilters
{
  /// <summary>
  /// The id string is written out in both fields. Editing one line without the other splits the
  /// pair into two unrelated filters, so change both together.
  /// </summary>
  public static class RelatedMembersFilter
  {
    [NotNull] public static readonly Filter Active = new Filter("rider.in.related.file.filter", true);
    [NotNull] public static readonly Filter Disabled = new Filter("rider.in.related.file.filter", false);
  }

  public static class NonPublicMembersFilter
  {
    [NotNull] public static readonly Filter Active = new Filter("rider.non.public.filter", true);
    [NotNull] public static readonly Filter Disabled = new Filter("rider.non.public.filter", false);
  }

  public static class EventMembersFilter
  {
    [NotNull] public static readonly Filter Active = new Filter("rider.event.filter", true);
    [NotNull] public static readonly Filter Disabled = new Filter("rider.event.filter", false);
  }

  public static class MethodMembersFilter
  {
    [NotNull] public static readonly Filter Active = new Filter("rider.method.filter", true);
    [NotNull] public static readonly Filter Disabled = new Filter("rider.method.filter", false);
  }

  public static class PropertyMembersFilter
  {
    [NotNull] public static readonly Filter Active = new Filter("rider.property.filter", true);
    [NotNull] public static readonly Filter Disabled = new Filter("rider.property.filter", false);
  }

  public static class FieldMembersFilter
  {
    [NotNull] public static readonly Filter Active = new Filter("rider.field.filter", true);
    [NotNull] public static readonly Filter Disabled = new Filter("rider.field.filter", false);
  }
}
