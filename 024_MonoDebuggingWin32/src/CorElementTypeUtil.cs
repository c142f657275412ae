using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;

namespace Mono.Debugging.Win32
{
  /// <summary>The runtime's element types of the core library's types.</summary>
  public static class CorElementTypeUtil
  {
    private static readonly Dictionary<CorElementType, Type> ourTypes = new()
    {
      [CorElementType.ELEMENT_TYPE_VOID] = typeof(void),
      [CorElementType.ELEMENT_TYPE_BOOLEAN] = typeof(bool),
      [CorElementType.ELEMENT_TYPE_CHAR] = typeof(char),
      [CorElementType.ELEMENT_TYPE_I1] = typeof(sbyte),
      [CorElementType.ELEMENT_TYPE_U1] = typeof(byte),
      [CorElementType.ELEMENT_TYPE_I2] = typeof(short),
      [CorElementType.ELEMENT_TYPE_U2] = typeof(ushort),
      [CorElementType.ELEMENT_TYPE_I4] = typeof(int),
      [CorElementType.ELEMENT_TYPE_U4] = typeof(uint),
      [CorElementType.ELEMENT_TYPE_I8] = typeof(long),
      [CorElementType.ELEMENT_TYPE_U8] = typeof(ulong),
      [CorElementType.ELEMENT_TYPE_R4] = typeof(float),
      [CorElementType.ELEMENT_TYPE_R8] = typeof(double),
      [CorElementType.ELEMENT_TYPE_I] = typeof(IntPtr),
      [CorElementType.ELEMENT_TYPE_U] = typeof(UIntPtr),
      [CorElementType.ELEMENT_TYPE_STRING] = typeof(string),
      [CorElementType.ELEMENT_TYPE_OBJECT] = typeof(object),
      [CorElementType.ELEMENT_TYPE_TYPEDBYREF] = typeof(TypedReference),
    };

    /// <summary>The full name of the core library's type of the element type; null for an element type of no one type (a class, an array, ...).</summary>
    [CanBeNull]
    public static string GetCorLibTypeName(CorElementType elementType) => ourTypes.TryGetValue(elementType, out var type) ? type.FullName : null;

    /// <summary>Whether the element type is a primitive's (a bool, a char, a number, a native integer).</summary>
    public static bool IsPrimitive(this CorElementType type) => type.IsAtomicConvertibleValue();

    /// <summary>Whether a value of the element type is a primitive that the IL conversions convert (the runtime numbers element types as the metadata does).</summary>
    public static bool IsAtomicConvertibleValue(this CorElementType type) =>
      Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterMetadataEx.IsAtomicConvertibleValue((JetBrains.Metadata.Reader.API.ElementType)type);

    /// <summary>The element type of the core library's type; ELEMENT_TYPE_END for a type of no element type of its own.</summary>
    public static CorElementType ToElementType([NotNull] this Type type) =>
      ourTypes.FirstOrDefault(x => x.Value == type) is { Value: not null } pair ? pair.Key : CorElementType.ELEMENT_TYPE_END;
  }
}
