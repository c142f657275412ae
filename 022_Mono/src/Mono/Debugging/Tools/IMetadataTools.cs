/*
 * Extends the two-parameter metadata tools with field, property and event queries on a type:
 * listing each kind of member, getting a member's name, and telling whether it is static. Every
 * argument and every reference result here is annotated not null.
 */
using JetBrains.Annotations;

namespace Mono.Debugging.Tools
{
  public interface IMetadataTools<TMetaType, TMetaMethod, TMetaField, TMetaProperty, TMetaEvent>
    : IMetadataTools<TMetaType, TMetaMethod>
  {
    [NotNull]
    TMetaField[] GetFields([NotNull] TMetaType type);

    [NotNull]
    TMetaProperty[] GetProperties([NotNull] TMetaType type);

    [NotNull]
    TMetaEvent[] GetEvents([NotNull] TMetaType type);

    [NotNull]
    string GetName([NotNull] TMetaField field);

    [NotNull]
    string GetName([NotNull] TMetaProperty property);

    [NotNull]
    string GetName([NotNull] TMetaEvent @event);

    bool IsStatic([NotNull] TMetaField field);

    bool IsStatic([NotNull] TMetaProperty property);

    bool IsStatic([NotNull] TMetaEvent @event);
  }
}
