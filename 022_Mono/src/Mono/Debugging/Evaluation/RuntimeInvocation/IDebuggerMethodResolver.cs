/*
 * Resolves method, constructor, extension-method and conversion-operator calls against a stack
 * frame, taking the owner type, generic arguments and argument types as reified types. The
 * non-generic interface returns the untyped IResolutionResult. The generic one redeclares each of
 * these methods with the same parameters but returns ResolutionResult over metadata types and
 * methods, which hides the base members, so an implementer has to implement at least one of the
 * two sets explicitly. It also adds ResolveFromCandidateList for cases where the candidates are
 * already known.
 */
using System.Reflection;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Evaluation.OverloadResolution;
using JetBrains.Annotations;
using TypeSystem;

namespace Mono.Debugging.Evaluation.RuntimeInvocation
{
  public interface IDebuggerMethodResolver
  {
    /// <summary>
    /// argTypes is a params array marked CanBeNull, so callers may pass no arguments, several
    /// arguments, or a null array.
    /// </summary>
    IResolutionResult ResolveStaticMethod(
      IStackFrame stackFrame,
      string methodName,
      IReifiedType ownerType,
      IReifiedType[] invocationGenericTypeArgs,
      [CanBeNull] params IReifiedType[] argTypes);

    IResolutionResult ResolveInstanceMethod(
      IStackFrame stackFrame,
      string methodName,
      IReifiedType ownerType,
      IReifiedType[] invocationGenericTypeArgs,
      [CanBeNull] params IReifiedType[] argTypes);

    /// <summary>
    /// Unlike the static and instance forms, argTypes here is a plain array, and BindingFlags
    /// controls which members are considered.
    /// </summary>
    IResolutionResult ResolveOwnMethod(
      IStackFrame stackFrame,
      string methodName,
      IReifiedType ownerType,
      IReifiedType[] invocationGenericTypeArgs,
      [CanBeNull] IReifiedType[] argTypes,
      BindingFlags flags);

    /// <summary>
    /// Takes a receiver type in place of an owner type, because the call is written on a value of
    /// that type.
    /// </summary>
    IResolutionResult ResolveExtensionMethod(
      IStackFrame stackFrame,
      string methodName,
      IReifiedType receiverType,
      IReifiedType[] invocationGenericTypeArgs,
      [CanBeNull] IReifiedType[] argTypes);

    /// <summary>
    /// Takes only the source and target types, with no name and no generic argument list.
    /// </summary>
    IResolutionResult ResolveUserConversionOperator(
      IStackFrame stackFrame,
      IReifiedType from,
      IReifiedType to);

    IResolutionResult ResolveConstructor(
      IStackFrame stackFrame,
      IReifiedType type,
      params IReifiedType[] argTypes);

    /// <summary>
    /// Needs only the type, because no arguments or generic arguments are passed.
    /// </summary>
    IResolutionResult ResolveStaticConstructor(
      IStackFrame stackFrame,
      IReifiedType type);
  }

  public interface IDebuggerMethodResolver<TMetaType, TMetaMethod> : IDebuggerMethodResolver
    where TMetaType : class
  {
    ResolutionResult<TMetaType, TMetaMethod> ResolveStaticMethod(
      IStackFrame stackFrame,
      string methodName,
      IReifiedType ownerType,
      IReifiedType[] invocationGenericTypeArgs,
      [CanBeNull] params IReifiedType[] argTypes);

    ResolutionResult<TMetaType, TMetaMethod> ResolveInstanceMethod(
      IStackFrame stackFrame,
      string methodName,
      IReifiedType ownerType,
      IReifiedType[] invocationGenericTypeArgs,
      [CanBeNull] params IReifiedType[] argTypes);

    ResolutionResult<TMetaType, TMetaMethod> ResolveOwnMethod(
      IStackFrame stackFrame,
      string methodName,
      IReifiedType ownerType,
      IReifiedType[] invocationGenericTypeArgs,
      [CanBeNull] IReifiedType[] argTypes,
      BindingFlags flags);

    ResolutionResult<TMetaType, TMetaMethod> ResolveExtensionMethod(
      IStackFrame stackFrame,
      string methodName,
      IReifiedType receiverType,
      IReifiedType[] invocationGenericTypeArgs,
      [CanBeNull] IReifiedType[] argTypes);

    ResolutionResult<TMetaType, TMetaMethod> ResolveUserConversionOperator(
      IStackFrame stackFrame,
      IReifiedType from,
      IReifiedType to);

    ResolutionResult<TMetaType, TMetaMethod> ResolveConstructor(
      IStackFrame stackFrame,
      IReifiedType type,
      params IReifiedType[] argTypes);

    ResolutionResult<TMetaType, TMetaMethod> ResolveStaticConstructor(
      IStackFrame stackFrame,
      IReifiedType type);

    /// <summary>
    /// The caller supplies the candidates instead of having them looked up by name, and
    /// actualArgTypes is neither params nor marked CanBeNull.
    /// </summary>
    ResolutionResult<TMetaType, TMetaMethod> ResolveFromCandidateList(
      IStackFrame stackFrame,
      IReifiedType[] invocationGenericTypeArgs,
      IReifiedType[] actualArgTypes,
      System.Collections.Generic.IList<ResolutionMethodInfo<TMetaType, TMetaMethod>> candidates);
  }
}
