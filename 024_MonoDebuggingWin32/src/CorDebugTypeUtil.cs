using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.Win32.CorCalls;

namespace Mono.Debugging.Win32
{
  /// <summary>The runtime's types: their generic arguments, their metadata, new instances of them.</summary>
  public static class CorDebugTypeUtil
  {
    /// <summary>
    /// The type's generic arguments (for a class or struct; for an array, pointer or byref its
    /// element type, unless only a class's or struct's are asked for).
    /// </summary>
    [NotNull]
    public static ICorDebugType[] TypeParameters([NotNull] this ICorDebugType type, bool onlyOfClassOrStruct)
    {
      var elementType = type.Type();
      if (onlyOfClassOrStruct && elementType != CorElementType.ELEMENT_TYPE_CLASS && elementType != CorElementType.ELEMENT_TYPE_VALUETYPE)
        return Array.Empty<ICorDebugType>();
      return type.EnumerateTypeParameters(out var parameters) >= 0 && parameters != null ? parameters : Array.Empty<ICorDebugType>();
    }

    /// <summary>The generic arguments of a class or struct; none for other types.</summary>
    [NotNull]
    public static ICorDebugType[] TypeParametersOnlyObject([NotNull] this ICorDebugType type) => type.TypeParameters(true);

    /// <summary>The metadata types of the runtime's types; a type whose metadata cannot be read is an error.</summary>
    [NotNull]
    public static IMetadataType[] ConstructMetadataTypes([NotNull] this ICorDebugType[] types, [NotNull] CorDebuggerSession session) =>
      types.Select(x => x.GetMetadataType(session) ?? throw new EvaluatorException($"The metadata of {session.GetTypeName(x) ?? "a type"} cannot be read")).ToArray();

    /// <summary>
    /// A new instance of the type (a class, or a boxed struct) with its fields at their defaults, made
    /// in the debuggee with no constructor run; by the eval given, else by a new one of the frame's thread.
    /// </summary>
    [NotNull]
    public static ICorDebugValue NewObjectNoConstructor([NotNull] ICorDebugType type, [NotNull] IStackFrame frame, [NotNull] CorDebuggerSession session,
      [NotNull] IValueFetchOptions options, [CanBeNull] ICorDebugEval eval) =>
      session.RuntimeInvoke(frame, new CorNewObjectNoConstructorCall(session, type.GetClass(), type.TypeParameters(true), frame.CallStack.Thread, options,
        eval ?? frame.CreateEval()), options);

    /// <summary>Whether a value of the type is passed boxed as the receiver of a method that is not a constructor (a struct or a primitive).</summary>
    public static bool NeedsBoxingBeforeFunctionCall(this CorElementType type) => type switch
    {
      CorElementType.ELEMENT_TYPE_CLASS or CorElementType.ELEMENT_TYPE_OBJECT or CorElementType.ELEMENT_TYPE_STRING or
        CorElementType.ELEMENT_TYPE_SZARRAY or CorElementType.ELEMENT_TYPE_ARRAY or CorElementType.ELEMENT_TYPE_BYREF or
        CorElementType.ELEMENT_TYPE_PTR or CorElementType.ELEMENT_TYPE_FNPTR => false,
      _ => true
    };
  }
}
