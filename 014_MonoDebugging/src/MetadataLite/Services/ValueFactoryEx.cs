using System;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.MetadataLite.Services
{
  public static class ValueFactoryEx
  {
    /// <summary>
    /// A value of a local CLR value: null, a string, a decimal or a primitive; a null is typed when
    /// a type is given.
    /// </summary>
    [NotNull]
    public static TValue CreateSimple<TValue>([NotNull] this IValueFactory<TValue> factory, [NotNull] IStackFrame frame,
      [NotNull] IValueFetchOptions options, [CanBeNull] object value, [CanBeNull] IMetadataTypeLite type = null)
    {
      switch (value)
      {
        case null:
          return type == null ? factory.CreateNullReference(frame, options) : factory.CreateNullReference(frame, options, type);
        case string s:
          return factory.CreateString(frame, options, s);
        case decimal d:
          return factory.CreateDecimal(frame, options, d);
        default:
          return factory.CreatePrimitive(frame, options, value);
      }
    }

    /// <summary>A one-dimensional array of the element type holding the values, in order.</summary>
    [NotNull]
    public static TValue CreateArray<TValue>([NotNull] this IValueFactory<TValue> factory, [NotNull] IStackFrame frame,
      [NotNull] IValueFetchOptions options, [NotNull] IValueRoleFactory<TValue> roleFactory, [NotNull] IMetadataTypeLite elementType,
      [NotNull] TValue[] values) where TValue : class
    {
      var array = factory.CreateSzArray(frame, options, elementType, values.Length);
      var arrayRole = new SimpleValueReference<TValue>(array, frame, roleFactory).GetPrimaryRole(options) as IArrayValueRole<TValue>
                      ?? throw new InvalidOperationException("The created value is not an array");
      for (var i = 0; i < values.Length; i++)
        arrayRole.SetElement(values[i], i);
      return array;
    }
  }
}
