using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.MetadataLite.JetMetadataLite;

namespace Mono.Debugging.Win32
{
  /// <summary>The debuggee's values as the calls in it take them.</summary>
  public static class CorValueUtil
  {
    /// <summary>The value itself (a reference dereferenced, a box unboxed, unless told not to unbox) as the interface asked for; an error when it is not one.</summary>
    [NotNull]
    public static T GetRealObject<T>([NotNull] this ICorDebugValue value, [NotNull] CorDebuggerSession session, bool unbox = true) where T : class
    {
      var real = value;
      while (real is ICorDebugReferenceValue reference && !reference.IsNull())
        reference.Dereference(out real).AssertSucceeded("Dereference");
      if (unbox && real is ICorDebugBoxValue box)
      {
        box.GetObject(out var @object).AssertSucceeded("GetObject");
        real = @object;
      }
      return real as T ?? throw new EvaluatorException($"The value of {(real is ICorDebugValue2 v && v.GetExactType(out var type) >= 0 ? session.GetTypeName(type) : "an unknown type")} is not a {typeof(T).Name}");
    }

    /// <summary>The value itself (as <see cref="ICorDebugValueEx.Unwrap"/>); a value the runtime no longer reads (the debuggee ran) is logged and given as it is.</summary>
    [NotNull]
    public static ICorDebugValue Unwrap([NotNull] this ICorDebugValue value, [CanBeNull] JetBrains.Util.ILogger logger)
    {
      try
      {
        return value.Unwrap();
      }
      catch (System.Runtime.InteropServices.COMException e)
      {
        logger?.Warn(e, "Failed to unwrap a value");
        return value;
      }
    }

    [NotNull]
    public static T GetRealObject<T>([NotNull] this ICorValue value, [NotNull] CorDebuggerSession session, bool unbox = true) where T : class =>
      value.Value.GetRealObject<T>(session, unbox);

    /// <summary>The struct or primitive value boxed in the debuggee: a new box of its type, its bytes copied in.</summary>
    [NotNull]
    public static ICorValue Box([NotNull] ICorValue value, [NotNull] IStackFrame frame, [NotNull] CorDebuggerSession session, [NotNull] ICorDebugEval eval,
      [NotNull] IValueFetchOptions options)
    {
      var box = CorDebugTypeUtil.NewObjectNoConstructor(value.Value.GetExactType(), frame, session, options, eval);
      value.Value.Unwrap().CopyTo(box.Unwrap(), true);
      return SimpleCorValue.Create(box);
    }

    /// <summary>
    /// The argument as the parameter takes it: a struct or primitive passed for a parameter of a
    /// reference type (object, an interface, a base class; a generic parameter as the type's and the
    /// method's arguments make it) is boxed; any other argument is passed as it is.
    /// </summary>
    [NotNull]
    public static ICorValue ConvertArgIfNeeded([NotNull] ICorValue argument, [NotNull] ICorDebugEval eval, [NotNull] IMetadataType parameterType,
      [NotNull] IMetadataType[] typeGenericArguments, [NotNull] IMetadataType[] methodGenericArguments, [NotNull] IStackFrame frame,
      [NotNull] IValueFetchOptions options)
    {
      var type = Substitute(parameterType, typeGenericArguments, methodGenericArguments);
      if (type is IMetadataTypeParameterReferenceType or IMetadataReferenceType or IMetadataPointerType)
        return argument;
      if (!argument.Value.Type().NeedsBoxingBeforeFunctionCall() || argument.Value is ICorDebugBoxValue || type.ToLite().IsValueType)
        return argument;
      return Box(argument, frame, (CorDebuggerSession)frame.DebuggerSession, eval, options);
    }

    [NotNull]
    private static IMetadataType Substitute([NotNull] IMetadataType type, [NotNull] IMetadataType[] typeArguments, [NotNull] IMetadataType[] methodArguments)
    {
      if (type is not IMetadataTypeParameterReferenceType parameter)
        return type;
      var arguments = parameter.TypeParameter.MethodOwner == null ? typeArguments : methodArguments;
      var index = (int)parameter.TypeParameter.Index;
      return index < arguments.Length ? arguments[index] : type;
    }
  }
}
