/*
 * Declares references that also expose the metadata member they read, either a field or a
 * property. Each has an untyped form and a generic form that joins it with the typed value
 * reference.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
  public interface IFieldValueReference : IValueReference
  {
    [NotNull] IMetadataFieldLite Field { get; }
  }

  public interface IFieldValueReference<TValue> : IFieldValueReference, IValueReference<TValue>
  {
  }

  public interface IPropertyValueReference : IValueReference
  {
    [NotNull] IMetadataPropertyLite Property { get; }
  }

  public interface IPropertyValueReference<TValue> : IPropertyValueReference, IValueReference<TValue>
  {
  }
}
