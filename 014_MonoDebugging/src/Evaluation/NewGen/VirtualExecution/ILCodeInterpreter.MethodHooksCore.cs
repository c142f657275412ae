/*
 * Routes calls of selected runtime methods to static C# emulations instead of interpreting their
 * IL. A table built once maps an owner type name, a simple method name and a signature predicate
 * to a static hook method. TryInvoke picks the first matching row and fills the hook's parameters
 * by their types. It then invokes the hook by reflection and turns what the hook throws into
 * either an exception of the interpreted code or an interpreter error. The only shared instance
 * state is the set of values that hooks changed in place. IsInstanceOf is the type test used by
 * the hooks and by the interpreter's cast instructions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
  public partial class ILCodeInterpreter
  {
    /// <summary>
    /// The methods the interpreter emulates instead of interpreting their IL: the runtime's internal
    /// calls and intrinsics (array, type and enum queries, interlocked operations, unsafe casts),
    /// and a few it can do better itself. A hook takes, optionally, the hooks and the method's
    /// instantiation, then the call's arguments (<c>this</c> first); it gives the result (null for
    /// void) or a <see cref="ThrownExceptionStackValue"/>.
    /// </summary>
    private partial class MethodHooks
    {
      /// <summary>
      /// Built once for the process. TryInvoke takes the first row whose name, owner and predicate
      /// all match, so row order decides between rows that could both match.
      /// </summary>
      private static readonly HookEntry[] ourHooks = CreateHooks();

      private readonly IInterpreterContext myInterpreterContext;
      /// <summary>
      /// Compared by reference, so the same value object changed twice is recorded once, while
      /// distinct objects that compare equal are each recorded.
      /// </summary>
      private readonly HashSet<IInterpreterStackValue> myMutatedValues = new(ReferenceEqualityComparer.Instance);

      public MethodHooks([NotNull] ILCodeInterpreter interpreter, [NotNull] IInterpreterContext interpreterContext)
      {
        Interpreter = interpreter;
        myInterpreterContext = interpreterContext;
      }

      [NotNull] public ILCodeInterpreter Interpreter { get; }

      /// <summary>
      /// A live view of the set, not a snapshot: it keeps growing as later hooks run.
      /// </summary>
      [NotNull] public IReadOnlyCollection<IInterpreterStackValue> MutatedValues => myMutatedValues;

      /// <summary>Runs the hook of the method, when it has one that takes these arguments.</summary>
      public bool TryInvoke([NotNull] MethodInstantiation method, [NotNull] IInterpreterStackValue[] arguments, out IInterpreterStackValue result)
      {
        result = null;
        var metadataMethod = method.MethodSpecification.Method;
        var ownerName = method.MethodSpecification.OwnerType.Type.FullyQualifiedName;
        // Rows are told apart by simple name, owner full name and predicate, so the three
        // Array.Copy rows differ only in their parameter lists.
        var entry = ourHooks.FirstOrDefault(hook => hook.Name == metadataMethod.Name && hook.Owners.Contains(ownerName) && hook.Matches(metadataMethod));
        if (entry == null)
          return false;

        // A MethodHooks or MethodInstantiation parameter is filled from the call itself and uses
        // up no argument; every other parameter takes the next call argument in order. For example
        // Type_GetTypeFromHandle(hooks, m, handle) takes exactly one call argument.
        var parameters = entry.Hook.GetParameters();
        var hookArguments = new object[parameters.Length];
        var next = 0;
        for (var i = 0; i < parameters.Length; i++)
        {
          var parameterType = parameters[i].ParameterType;
          if (parameterType == typeof(MethodHooks))
            hookArguments[i] = this;
          else if (parameterType == typeof(MethodInstantiation))
            hookArguments[i] = method;
          else if (next >= arguments.Length)
            return false;
          else
          {
            var argument = arguments[next++];
            // When the interpreted code passes null where the hook wants a particular kind of
            // value, that is a null dereference in the interpreted code. It becomes a thrown
            // NullReferenceException there. Any other kind mismatch aborts the evaluation.
            if (!parameterType.IsInstanceOfType(argument))
            {
              if (argument is NullStackValue)
              {
                result = IInterpreterStackValueEx.CreateInterpreterThrownException(new NullReferenceException(), Interpreter.KnownTypesProvider);
                return true;
              }

              throw new InterpreterException($"The interpreter's emulation of {method} does not take {argument}");
            }

            hookArguments[i] = argument;
          }
        }

        // Leftover call arguments also mean the hook does not fit this call.
        if (next != arguments.Length)
          return false;
        try
        {
          // Hooks are static, hence the null target; reflection wraps whatever a hook throws in
          // TargetInvocationException, which the clauses below unwrap.
          result = (IInterpreterStackValue)entry.Hook.Invoke(null, hookArguments);
        }
        catch (TargetInvocationException e) when (e.InnerException is NotImplementedException)
        {
          // A NotImplementedException from a hook marks argument combinations it cannot emulate,
          // and the evaluation is aborted.
          throw new InterpreterException($"The interpreter cannot emulate {method} for these arguments");
        }
        catch (TargetInvocationException e) when (e.InnerException is ArithmeticException or IndexOutOfRangeException or InvalidCastException or ArgumentException)
        {
          // These exceptions are the kind the emulated method itself would throw, so they become
          // an exception value that the interpreted code receives.
          result = IInterpreterStackValueEx.CreateInterpreterThrownException(e.InnerException, Interpreter.KnownTypesProvider);
        }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
          // Rethrows any other inner exception with its own stack trace rather than the reflection
          // wrapper.
          System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }

        return true;
      }

      /// <summary>
      /// Whether a value of the type is an instance of the target type: the type itself, one of its
      /// base types or interfaces; arrays are instances of System.Array, everything of System.Object.
      /// </summary>
      internal static bool IsInstanceOf([NotNull] IMetadataType type, [NotNull] IMetadataType targetType)
      {
        // Object matches every type, value types and arrays included, before any walk up the
        // hierarchy.
        if (type.IsEqualTo(targetType) || targetType.FullName == "System.Object")
          return true;
        // An array matches only Array and these three non-generic collection interfaces, whatever
        // its element type.
        if (type is IMetadataArrayType)
          return targetType.FullName is "System.Array" or "System.Collections.IList" or "System.Collections.ICollection" or "System.Collections.IEnumerable";
        // Any type that is not a resolved class type yields false from here on.
        if (type is not IMetadataClassType classType || !classType.Type.IsResolved)
          return false;
        // The base and interface types are written in the class's own type parameters, so they are
        // substituted with the class's arguments before recursing. For example List<int> reaches
        // IList<int>, not IList<T>.
        if (classType.Type.Base?.SubstituteGenericArguments(classType) is { } baseType && IsInstanceOf(baseType, targetType))
          return true;
        return classType.Type.Interfaces.Any(face => IsInstanceOf(face.SubstituteGenericArguments(classType), targetType));
      }

      public static class UnsafeMethodHooks
      {
        /// <summary>Reinterprets the object as the type argument, as Unsafe.As does: the same object, unchecked.</summary>
        public static IInterpreterStackValue Unsafe_As__Object(MethodInstantiation m, IInterpreterStackValue o) => o;
      }

      public static class TypeHandleMethodHooks
      {
        /// <summary>The type object of a type handle (ldtoken's value): typeof(T).</summary>
        public static TypeObjectStackValue Type_GetTypeFromHandle(MethodHooks hooks, MethodInstantiation m, TypeObjectStackValue handle) =>
          new(handle.MetadataTypeValue, hooks.Interpreter.KnownTypesProvider.GetKnownType("System.RuntimeType")
                                        ?? m.MethodSpecification.Method.ReturnValue.Type);
      }

      /// <summary>
      /// One table row: the owner names and the simple name to match, a predicate on the method's
      /// signature, and the static hook to call.
      /// </summary>
      private sealed class HookEntry
      {
        public HookEntry(string[] owners, string name, Func<IMetadataMethod, bool> matches, MethodInfo hook)
        {
          Owners = owners;
          Name = name;
          Matches = matches;
          Hook = hook;
        }

        public string[] Owners { get; }
        public string Name { get; }
        public Func<IMetadataMethod, bool> Matches { get; }
        public MethodInfo Hook { get; }
      }

      /// <summary>
      /// Each Add looks its hook up by name and throws while the static table is built if the hook
      /// is missing, so a renamed hook fails at once instead of silently never matching.
      /// </summary>
      private static HookEntry[] CreateHooks()
      {
        const string array = "System.Array";
        const string int32 = "System.Int32";
        // Type members are registered on both names, so a call whose owner is either Type or
        // RuntimeType is hooked.
        var types = new[] { "System.Type", "System.RuntimeType" };
        var list = new List<HookEntry>();

        void Add(Type hooks, string hook, string[] owners, string name, Func<IMetadataMethod, bool> matches) =>
          list.Add(new HookEntry(owners, name, matches, hooks.GetMethod(hook) ?? throw new InvalidOperationException($"No hook {hook}")));

        // Compares the full names of the parameter types in order; Parameters() therefore matches
        // only a parameterless method.
        Func<IMetadataMethod, bool> Parameters(params string[] names) =>
          method => method.Parameters.Select(p => p.Type.FullName).SequenceEqual(names);

        // Checks only the type-parameter count and the parameter count, not the parameter types.
        Func<IMetadataMethod, bool> Generic(int arity, int parameterCount) =>
          method => method.TypeParameters.Length == arity && method.Parameters.Length == parameterCount;

        var arrays = typeof(ArrayMethodsHooks);
        Add(arrays, nameof(ArrayMethodsHooks.Array_GetLength), [array], "get_Length", Parameters());
        Add(arrays, nameof(ArrayMethodsHooks.Array_GetLength__Int), [array], "GetLength", Parameters(int32));
        Add(arrays, nameof(ArrayMethodsHooks.Array_GetLowerBound), [array], "GetLowerBound", Parameters(int32));
        Add(arrays, nameof(ArrayMethodsHooks.Array_GetRank), [array], "get_Rank", Parameters());
        Add(arrays, nameof(ArrayMethodsHooks.Array_GetNativeLength), [array], "get_NativeLength", Parameters());
        Add(arrays, nameof(ArrayMethodsHooks.Array_TrySZReverse), [array], "TrySZReverse", Parameters(array, int32, int32));
        Add(arrays, nameof(ArrayMethodsHooks.Array_TrySZSort), [array], "TrySZSort", Parameters(array, array, int32, int32));
        // This overload and the two below share the name Copy, so each row needs its full
        // parameter list.
        Add(arrays, nameof(ArrayMethodsHooks.ArrayCopy__Array_Int_Array_Int_Int_Bool), [array], "Copy", Parameters(array, int32, array, int32, int32, "System.Boolean"));
        Add(arrays, nameof(ArrayMethodsHooks.ArrayCopy__Array_Array_Int), [array], "Copy", Parameters(array, array, int32));
        Add(arrays, nameof(ArrayMethodsHooks.ArrayCopy__Array_Int_Array_Int_Int), [array], "Copy", Parameters(array, int32, array, int32, int32));
        Add(arrays, nameof(ArrayMethodsHooks.ArrayClear__Array_index_length), [array], "Clear", Parameters(array, int32, int32));
        // Only the generic, parameterless CreateInstance<T>() is hooked.
        Add(typeof(ActivatorMethodHooks), nameof(ActivatorMethodHooks.CreateInstance), ["System.Activator"], "CreateInstance", Generic(1, 0));

        var interlocked = typeof(InterlockedMethodHooks);
        // Only the generic Exchange<T> and CompareExchange<T> match these rows; the non-generic
        // overloads do not.
        Add(interlocked, nameof(InterlockedMethodHooks.Interlocked_Exchange), ["System.Threading.Interlocked"], "Exchange", Generic(1, 2));
        Add(interlocked, nameof(InterlockedMethodHooks.Interlocked_CompareExchange), ["System.Threading.Interlocked"], "CompareExchange", Generic(1, 3));
        Add(typeof(ByReferenceMethodHooks), nameof(ByReferenceMethodHooks.ByReference_Value), ["System.ByReference`1"], "get_Value", Parameters());

        var enums = typeof(EnumMethodHooks);
        Add(enums, nameof(EnumMethodHooks.Enum_ToUInt64), ["System.Enum"], "ToUInt64", Parameters("System.Object"));
        Add(enums, nameof(EnumMethodHooks.Enum_GetEnumInfo__RuntimeType__Bool), ["System.Enum"], "GetEnumInfo", Parameters("System.RuntimeType", "System.Boolean"));
        Add(enums, nameof(EnumMethodHooks.SystemEnum__InternalGetCorElementType), ["System.Enum"], "InternalGetCorElementType", Parameters());

        var jitHelpers = typeof(JitHelpersMethodHooks);
        string[] jitHelpersType = ["System.Runtime.CompilerServices.JitHelpers"];
        Add(jitHelpers, nameof(JitHelpersMethodHooks.JitHelpers_UnsafeCast__Object), jitHelpersType, "UnsafeCast", Generic(1, 1));
        Add(jitHelpers, nameof(JitHelpersMethodHooks.JitHelpers_UnsafeCastToStackPointer__TRef), jitHelpersType, "UnsafeCastToStackPointer", Generic(1, 1));
        Add(jitHelpers, nameof(JitHelpersMethodHooks.JitHelpers_UnsafeEnumCast__T), jitHelpersType, "UnsafeEnumCast", Generic(1, 1));
        Add(jitHelpers, nameof(JitHelpersMethodHooks.JitHelpers_UnsafeEnumCastLong__T), jitHelpersType, "UnsafeEnumCastLong", Generic(1, 1));
        Add(typeof(UnsafeMethodHooks), nameof(UnsafeMethodHooks.Unsafe_As__Object), ["System.Runtime.CompilerServices.Unsafe"], "As", Generic(1, 1));

        Add(typeof(SystemObjectMethodHooks), nameof(SystemObjectMethodHooks.Object_GetType), ["System.Object"], "GetType", Parameters());
        Add(typeof(ValueTypeMethodHooks), nameof(ValueTypeMethodHooks.ValueType_Equals__Object), ["System.ValueType"], "Equals", Parameters("System.Object"));

        var typeHooks = typeof(SystemTypeMethodHooks);
        // Registered on System.Type alone, unlike the type members below, which use both owner
        // names.
        Add(typeof(TypeHandleMethodHooks), nameof(TypeHandleMethodHooks.Type_GetTypeFromHandle), ["System.Type"], "GetTypeFromHandle", Parameters("System.RuntimeTypeHandle"));
        Add(typeHooks, nameof(SystemTypeMethodHooks.RuntimeType_MakeGenericType__RuntimeTypeArray), types, "MakeGenericType", Parameters("System.Type[]"));
        Add(typeHooks, nameof(SystemTypeMethodHooks.Type_IsEnum), types, "get_IsEnum", Parameters());
        Add(typeHooks, nameof(SystemTypeMethodHooks.Type_ToString), types, "ToString", Parameters());
        Add(typeHooks, nameof(SystemTypeMethodHooks.Type_FullName), types, "get_FullName", Parameters());
        Add(typeHooks, nameof(SystemTypeMethodHooks.Type_Get_ValueType), types, "get_IsValueType", Parameters());
        Add(typeHooks, nameof(SystemTypeMethodHooks.Type_Op_Equality__Type__Type), types, "op_Equality", Parameters("System.Type", "System.Type"));
        Add(typeHooks, nameof(SystemTypeMethodHooks.Type_Op_Inequality__Type__Type), types, "op_Inequality", Parameters("System.Type", "System.Type"));
        Add(typeHooks, nameof(SystemTypeMethodHooks.Type_IsAssignableFrom__Type), types, "IsAssignableFrom", Parameters("System.Type"));
        Add(typeHooks, nameof(SystemTypeMethodHooks.RuntimeType_IsGenericType), types, "get_IsGenericType", Parameters());
        return list.ToArray();
      }
    }
  }
}
