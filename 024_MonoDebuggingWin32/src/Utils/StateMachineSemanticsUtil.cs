/*
 * Recognises the methods the compiler generates for async methods, iterators and async iterators,
 * and maps between a kickoff method and its state machine's MoveNext. A MoveNext is classified by
 * its name, a compiler-generated declaring type and the interfaces that type implements. A kickoff
 * is recognised by a state-machine attribute whose first constructor argument is the state machine
 * type. MoveNext-to-kickoff lookup scans the type enclosing the state machine for the method whose
 * attribute names the same generic definition. It also maps the state machine's current state to
 * the sequence point of the pending await, using async stepping data from the symbols.
 */
using System;
using System.Linq;
using Debugger.Common;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.Metadata;
using Debugger.Common.Utils;
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl.CustomDebugInformation;
using JetBrains.UI.Interop;
using Mono.Debugging.Backend.Values.ValueRoles.Typed.Decorators;

namespace Mono.Debugging.Win32.Utils {
  internal static class StateMachineSemanticsUtil {
    public static bool IsAsyncStateMachineOrAsyncIteratorMoveNextMethod([NotNull] this MethodSpecification methodInfo) {
      return IsAsyncStateMachineOrAsyncIteratorMoveNextMethod(methodInfo.Method);
    }
    
    public static bool IsAsyncStateMachineOrAsyncIteratorMoveNextMethod([CanBeNull] this IMetadataMethod method) {
      // A null method is classified as not a state machine method, so callers can pass lookup
      // results unchecked.
      if (method == null)
        return false;
      return IsAsyncStateMachineMoveNext(method)
          || IsAsyncIteratorMoveNext(method);
    }

    public static bool IsAsyncStateMachineMoveNext([NotNull] this IMetadataMethod method) {
      if (method.Name != "MoveNext")
        return false;

      IMetadataTypeInfo type = method.DeclaringType;
      // The type check runs before any interface check, so a user-written type with a MoveNext
      // method is never matched.
      if (!type.IsHereditaryCompilerGenerated())
        return false;

      // Excluding IAsyncEnumerable`1 keeps async iterator state machines out of this test;
      // IsAsyncIteratorMoveNext matches those.
      return type.ImplementsInterface("System.Runtime.CompilerServices.IAsyncStateMachine")
          && !type.ImplementsInterface("System.Collections.Generic.IAsyncEnumerable`1");
    }

    public static bool IsIteratorMoveNext([NotNull] this IMetadataMethod method) {
      if (method.Name != "MoveNext")
        return false;

      IMetadataTypeInfo type = method.DeclaringType;
      if (!type.IsHereditaryCompilerGenerated())
        return false;

      // Both the non-generic and the generic enumerator must be present. Names are compared as
      // open generic names with a backtick arity, so any element type matches.
      return type.ImplementsInterface("System.Collections.IEnumerator")
          && type.ImplementsInterface("System.Collections.Generic.IEnumerator`1");
    }

    public static bool IsAsyncIteratorMoveNext([NotNull] this IMetadataMethod method) {
      if (method.Name != "MoveNext")
        return false;

      IMetadataTypeInfo type = method.DeclaringType;
      if (!type.IsHereditaryCompilerGenerated())
        return false;

      return type.ImplementsInterface("System.Collections.Generic.IAsyncEnumerable`1")
          && type.ImplementsInterface("System.Collections.Generic.IAsyncEnumerator`1");
    }

    /// <summary>
    /// A method counts as a kickoff only if it has the async state machine attribute with a
    /// class-type first argument.
    /// </summary>
    public static bool IsAsyncStateMachineKickoff([NotNull] this IMetadataMethod method) {
      return GetAsyncStateMachineType(method) != null;
    }
    
    public static bool IsIteratorKickoff([NotNull] this IMetadataMethod method) {
      return GetIteratorStateMachineType(method) != null;
    }

    public static bool IsAsyncIteratorKickoff([NotNull] this IMetadataMethod method) {
      return GetAsyncIteratorStateMachineType(method) != null;
    }

    [CanBeNull]
    public static IMetadataMethod FindAsyncStateMachineKickOff([NotNull] IMetadataMethod moveNext) {
      return FindKickoff(moveNext, GetAsyncStateMachineType);
    }
    
    [CanBeNull]
    public static IMetadataMethod FindIteratorKickoff([NotNull] IMetadataMethod moveNext) {
      return FindKickoff(moveNext, GetIteratorStateMachineType);
    }
    
    [CanBeNull]
    public static IMetadataMethod FindAsyncIteratorKickoff([NotNull] IMetadataMethod moveNext) {
      return FindKickoff(moveNext, GetAsyncIteratorStateMachineType);
    }
    
    [CanBeNull]
    public static IMetadataMethod FindAsyncStateMachineMoveNext([NotNull] IMetadataMethod kickoff) {
      return FindMoveNext(kickoff, GetAsyncStateMachineType, "MoveNext");
    }
    
    [CanBeNull]
    public static IMetadataMethod FindIteratorMoveNext([NotNull] IMetadataMethod kickoff) {
      return FindMoveNext(kickoff, GetIteratorStateMachineType, "MoveNext");
    }
    
    [CanBeNull]
    public static IMetadataMethod FindAsyncIteratorMoveNext([NotNull] IMetadataMethod kickoff) {
      return FindMoveNext(kickoff, GetAsyncIteratorStateMachineType, "MoveNext");
    }
    
    [CanBeNull]
    public static IManagedSequencePoint TryGetAwaitSequencePoint(
      [NotNull] ICorDebugFunction moveNextFunction, [NotNull] CorDebuggerSession session,
      [NotNull] AsyncStateMachineDecorator<ICorValue> asyncStateMachine,
      SymbolsSourceType symbolsSourceType) {
      // A module without symbols, or symbols without this method, makes the chain yield null.
      // Missing async stepping data then returns null below.
      IManagedSymbolMethod cSymbolsMethod =
        session
          .GetModuleSymbols(moveNextFunction.GetModule())
          ?.GetMethod(ICorDebugFrameEx.GetToken(moveNextFunction), symbolsSourceType, false);
      
      AsyncMethodSteppingInformationData smd = cSymbolsMethod?.AsyncMethodSteppingInformation;
      if (smd == null)
        return null;

      ICorDebugCode code;
      // The IL code is required here: AsyncUtils combines it with the stepping data to locate the
      // await.
      HResultsEx.AssertSucceeded(moveNextFunction.GetILCode(out code), "GetILCode");
      
      // The state machine's current state field selects which await's IL offset applies.
      int awaitILOffset = AsyncUtils.GetAwaitILOffset(asyncStateMachine.GetState(), smd, code);
      
      return ManagedSymbolsUtil.GetSequencePoint(cSymbolsMethod, (uint)awaitILOffset, true);
    }

    [CanBeNull]
    private static IMetadataMethod FindKickoff(
      [NotNull] IMetadataMethod moveNext,
      [NotNull] Func<IMetadataMethod, IMetadataClassType> getStateMachineType) {
      // The compiler nests the state machine inside the kickoff's declaring type, so the kickoff
      // is searched among the outer type's methods.
      IMetadataClassType moveNextClassType = moveNext.DeclaringType.ToClassType();
      
      IMetadataTypeInfo kickedOffFrom = moveNextClassType.Type.DeclaringType;
      // A state machine that is not nested has no kickoff to find, and the lookup returns null.
      if (kickedOffFrom == null)
        return null;

      // Comparing generic definitions lets an instantiated state machine type match the open type
      // named in the kickoff's attribute.
      IMetadataType moveNextClassTypeGenericDefinition = moveNextClassType.GetGenericTypeDefinition();

      // The first method in GetMethods order whose attribute points at the same definition wins;
      // methods without the attribute are skipped.
      foreach (IMetadataMethod method in kickedOffFrom.GetMethods()) {
        IMetadataClassType stateMachineType = getStateMachineType(method);
        if (stateMachineType == null)
          continue;
        IMetadataType stateMachineTypeGeneric = stateMachineType.GetGenericTypeDefinition();
        if (stateMachineTypeGeneric.IsEqualTo(moveNextClassTypeGenericDefinition))
          return method;
      }

      return null;
    }

    [CanBeNull]
    private static IMetadataMethod FindMoveNext(
              [NotNull] IMetadataMethod kickoff,
              [NotNull] Func<IMetadataMethod, IMetadataClassType> getStateMachineType,
              [NotNull] string moveNextMethodName) {
      IMetadataClassType stateMachineType = getStateMachineType(kickoff);
      if (stateMachineType == null)
        return null;
      
      // Returns the first method with the given name, or null; every caller here passes
      // "MoveNext".
      return stateMachineType.Type.GetMethods().FirstOrDefault(x => x.Name == moveNextMethodName);
    }

    [CanBeNull]
    public static IMetadataClassType GetAsyncStateMachineType([NotNull] IMetadataMethod possibleKickOff) {
      return GetStateMachineType(possibleKickOff, "System.Runtime.CompilerServices.AsyncStateMachineAttribute");
    }

    [CanBeNull]
    public static IMetadataClassType GetIteratorStateMachineType([NotNull] IMetadataMethod possibleKickOff) {
      return GetStateMachineType(possibleKickOff, "System.Runtime.CompilerServices.IteratorStateMachineAttribute");
    }

    [CanBeNull]
    public static IMetadataClassType GetAsyncIteratorStateMachineType([NotNull] IMetadataMethod possibleKickOff) {
      return GetStateMachineType(possibleKickOff, "System.Runtime.CompilerServices.AsyncIteratorStateMachineAttribute");
    }

    [CanBeNull]
    private static IMetadataClassType GetStateMachineType(
      [NotNull] IMetadataMethod possibleKickOff, [CanBeNull] string attributeFullName) {
      foreach (IMetadataCustomAttribute attribute in possibleKickOff.CustomAttributes) {
        // An attribute with no resolvable constructor compares as null, which differs from the
        // given name, so it is skipped.
        if (attribute.UsedConstructor?.DeclaringType.FullyQualifiedName != attributeFullName)
          continue;
        // Only the first matching attribute decides. With no arguments, or with a first argument
        // that is not a class type, the result is null, and later attributes are not examined.
        if (!attribute.ConstructorArguments.Any())
          return null;
        return attribute.ConstructorArguments[0].Value as IMetadataClassType;
      }
      
      return null;
    }
    
    private static bool ImplementsInterface(this IMetadataTypeInfo typeInfo, string name) {
      // Matches on the interface's fully qualified name only, so a same-named interface from any
      // assembly counts.
      return typeInfo.InterfaceImplementations
                     .Any(x => x.Interface.Type.FullyQualifiedName == name);
    }
  }
}
