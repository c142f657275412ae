/*
 * Resolves which runtime method an evaluated call, constructor, conversion or extension call
 * refers to. Each entry point gathers candidates from the owner type, and for method calls from
 * its base types too. ResolveFromCandidateList then filters the candidates by generic arity and by
 * whether the parameters take the arguments. It scores each one by its exact type matches and
 * picks the top one, reporting no match or an ambiguity otherwise. Method lists are read from the
 * runtime once per app domain and type, and they are kept until ResetCache drops that domain's
 * entries.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using Mono.Debugger.Soft;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Evaluation.OverloadResolution;
using Mono.Debugging.Evaluation.RuntimeInvocation;
using Mono.Debugging.Soft.MetadataLite.SoftMetadataLite;
using TypeSystem;

namespace Mono.Debugging.Soft.RuntimeInvocation
{
  /// <summary>
  /// Finds the method of the virtual machine that a call of the evaluated expression names: among
  /// the methods of the owner type (and its bases, an override standing for the base's method it
  /// overrides) with the name, those whose parameters take the arguments, the one whose parameter
  /// types match the arguments' the most exactly. The methods
  /// of a type are read from the runtime once per app domain, until the domain loads an assembly.
  /// </summary>
  [DebuggerSessionComponent(typeof(SoftDebuggerType))]
  public class SoftDebuggerMethodResolver : IDebuggerMethodResolver<TypeMirror, MethodMirror>
  {
    /// <summary>
    /// Keyed by domain id and type id, so that ResetCache can drop one domain's entries and leave
    /// the others.
    /// </summary>
    private readonly ConcurrentDictionary<(long domain, long type), MethodMirror[]> myMethods = new();

    /// <summary>The domain has loaded an assembly: the methods read for its types are read again.</summary>
    public void ResetCache([NotNull] AppDomainMirror domain)
    {
      foreach (var key in myMethods.Keys.Where(x => x.domain == domain.Id).ToList())
        myMethods.TryRemove(key, out _);
    }

    public ResolutionResult<TypeMirror, MethodMirror> ResolveStaticMethod(IStackFrame stackFrame, string methodName, IReifiedType ownerType,
      IReifiedType[] invocationGenericTypeArgs, params IReifiedType[] argTypes) =>
      Resolve(Mirror(ownerType), methodName, true, invocationGenericTypeArgs, argTypes, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

    public ResolutionResult<TypeMirror, MethodMirror> ResolveInstanceMethod(IStackFrame stackFrame, string methodName, IReifiedType ownerType,
      IReifiedType[] invocationGenericTypeArgs, params IReifiedType[] argTypes) =>
      Resolve(Mirror(ownerType), methodName, true, invocationGenericTypeArgs, argTypes, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    /// <summary>
    /// Like the other method lookups, it searches the base types too, but it uses the caller's
    /// binding flags.
    /// </summary>
    public ResolutionResult<TypeMirror, MethodMirror> ResolveOwnMethod(IStackFrame stackFrame, string methodName, IReifiedType ownerType,
      IReifiedType[] invocationGenericTypeArgs, IReifiedType[] argTypes, BindingFlags flags) =>
      Resolve(Mirror(ownerType), methodName, true, invocationGenericTypeArgs, argTypes, flags);

    /// <summary>The static methods with the name marked as extensions, of the receiver's type and its bases, whose first parameter takes the receiver.</summary>
    public ResolutionResult<TypeMirror, MethodMirror> ResolveExtensionMethod(IStackFrame stackFrame, string methodName, IReifiedType receiverType,
      IReifiedType[] invocationGenericTypeArgs, IReifiedType[] argTypes)
    {
      var receiver = Mirror(receiverType);
      var candidates = BaseTypes(receiver)
        .SelectMany(x => GetMethods(x).Where(m => m.IsStatic && m.Name == methodName && IsExtension(m)).Select(m => ResolutionMethodInfo.Create(m, x)))
        .ToList();
      // The receiver type is placed before the arguments, so it is matched against the first
      // parameter like any other argument.
      return ResolveFromCandidateList(stackFrame, invocationGenericTypeArgs, new[] { receiverType }.Concat(argTypes ?? Array.Empty<IReifiedType>()).ToArray(), candidates);
    }

    public ResolutionResult<TypeMirror, MethodMirror> ResolveUserConversionOperator(IStackFrame stackFrame, IReifiedType from, IReifiedType to)
    {
      var source = Mirror(from);
      var target = Mirror(to);
      // The candidates are every op_Implicit or op_Explicit of the source or the target that
      // returns exactly the target type; the source type is the only argument.
      var candidates = new[] { source, target }
        .SelectMany(x => GetMethods(x).Where(m => m.IsStatic && m.Name is "op_Implicit" or "op_Explicit" && IsSame(m.ReturnType, target))
          .Select(m => ResolutionMethodInfo.Create(m, x)))
        .ToList();
      return ResolveFromCandidateList(stackFrame, Array.Empty<IReifiedType>(), new[] { from }, candidates);
    }

    /// <summary>
    /// Constructors are looked up on the type alone, since withBaseTypes is false; the static
    /// constructor is looked up the same way and takes no arguments.
    /// </summary>
    public ResolutionResult<TypeMirror, MethodMirror> ResolveConstructor(IStackFrame stackFrame, IReifiedType type, params IReifiedType[] argTypes) =>
      Resolve(Mirror(type), ".ctor", false, Array.Empty<IReifiedType>(), argTypes, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    public ResolutionResult<TypeMirror, MethodMirror> ResolveStaticConstructor(IStackFrame stackFrame, IReifiedType type) =>
      Resolve(Mirror(type), ".cctor", false, Array.Empty<IReifiedType>(), Array.Empty<IReifiedType>(), BindingFlags.Static | BindingFlags.NonPublic);

    public ResolutionResult<TypeMirror, MethodMirror> ResolveFromCandidateList(IStackFrame stackFrame, IReifiedType[] invocationGenericTypeArgs,
      IReifiedType[] actualArgTypes, IList<ResolutionMethodInfo<TypeMirror, MethodMirror>> candidates)
    {
      // A null argument type is kept as null; Score lets it fit any parameter that is not a value
      // type.
      var arguments = (actualArgTypes ?? Array.Empty<IReifiedType>()).Select(x => x == null ? null : Mirror(x)).ToArray();
      var typeArgs = (invocationGenericTypeArgs ?? Array.Empty<IReifiedType>()).Select(Mirror).ToArray();
      // With explicit type arguments, only generic methods of that arity remain; without them,
      // every candidate stays, generic or not.
      var applicable = candidates
        .Where(x => typeArgs.Length == 0 || x.Method.IsGenericMethod && x.Method.GetGenericArguments().Length == typeArgs.Length)
        .Select(x => (candidate: x, score: Score(x.Method.GetParameters(), arguments)))
        .Where(x => x.score >= 0)
        .OrderByDescending(x => x.score)
        .ToList();
      // Names the call for messages from the first candidate's name and the argument types, as in
      // "Foo(System.String, null)"; with no candidates, the name part is empty.
      var description = $"{candidates.FirstOrDefault()?.Method.Name}({string.Join(", ", arguments.Select(x => x?.FullName ?? "null"))})";
      if (applicable.Count == 0)
        return ResolutionResult<TypeMirror, MethodMirror>.NoApplicableMethods(description);
      // The result is ambiguous only when the best two scores tie. For a string argument,
      // Foo(object) scores 0 and Foo(string) scores 1, so Foo(string) wins. For two strings,
      // Foo(string, object) and Foo(object, string) both score 1, so they tie.
      if (applicable.Count > 1 && applicable[1].score == applicable[0].score)
        return ResolutionResult<TypeMirror, MethodMirror>.Ambiguous(description);
      return ResolutionResult<TypeMirror, MethodMirror>.Success(applicable[0].candidate, typeArgs);
    }

    private ResolutionResult<TypeMirror, MethodMirror> Resolve([NotNull] TypeMirror owner, [NotNull] string name, bool withBaseTypes,
      IReifiedType[] invocationGenericTypeArgs, IReifiedType[] argTypes, BindingFlags flags)
    {
      // A method's own static flag decides which of these two must be set, so Static | Instance
      // accepts methods of both kinds.
      var isStatic = (flags & BindingFlags.Static) != 0;
      var isInstance = (flags & BindingFlags.Instance) != 0;
      // BaseTypes yields the owner before its bases, so the most derived method with a given
      // signature claims it, and the same signature further up is skipped. The signature is the
      // parameter type ids joined by commas, then a backtick and the generic arity, with 0 for a
      // non-generic method.
      var signatures = new HashSet<string>();
      var candidates = (withBaseTypes ? BaseTypes(owner) : new[] { owner })
        .SelectMany(x => GetMethods(x).Where(m => m.Name == name && (m.IsStatic ? isStatic : isInstance) && signatures.Add(Signature(m)))
          .Select(m => ResolutionMethodInfo.Create(m, x)))
        .ToList();
      return ResolveFromCandidateList(null, invocationGenericTypeArgs, argTypes, candidates);
    }

    /// <summary>How well the arguments fit the parameters: -1 when they don't, else the count of parameters of exactly the argument's type.</summary>
    private static int Score([NotNull] ParameterInfoMirror[] parameters, [NotNull] TypeMirror[] arguments)
    {
      if (parameters.Length != arguments.Length)
        return -1;
      var score = 0;
      // Each parameter either matches its argument exactly, which adds 1, or takes it by
      // assignment (a string for an object parameter), which adds 0, or else fails the whole
      // method with -1. Optional and params parameters are not handled specially: the counts must
      // be equal.
      for (var i = 0; i < parameters.Length; i++)
      {
        var parameter = parameters[i].ParameterType;
        var argument = arguments[i];
        // A null argument fits any parameter that is not a value type, but it never adds to the
        // score.
        if (argument == null)
        {
          if (parameter.IsValueType)
            return -1;
        }
        else if (IsSame(parameter, argument))
          score++;
        else if (!parameter.IsAssignableFrom(argument))
          return -1;
      }
      return score;
    }

    /// <summary>A method's parameter types and type parameter count: an override has those of the base's method it stands for.</summary>
    private static string Signature([NotNull] MethodMirror method) =>
      string.Join(",", method.GetParameters().Select(x => x.ParameterType.Id)) + "`" + (method.IsGenericMethod ? method.GetGenericArguments().Length : 0);

    /// <summary>
    /// Equal type ids are not enough on their own: both mirrors must also come from the same
    /// virtual machine.
    /// </summary>
    private static bool IsSame([NotNull] TypeMirror left, [NotNull] TypeMirror right) => left.Id == right.Id && left.VirtualMachine == right.VirtualMachine;

    /// <summary>
    /// The check uses the attribute's full type name, so any attribute with that name counts.
    /// </summary>
    private static bool IsExtension([NotNull] MethodMirror method) =>
      method.GetCustomAttributes(false).Any(x => x.Constructor.DeclaringType.FullName == "System.Runtime.CompilerServices.ExtensionAttribute");

    /// <summary>
    /// Starts with the type itself and follows BaseType up to the root; interfaces are not visited.
    /// </summary>
    private static IEnumerable<TypeMirror> BaseTypes([NotNull] TypeMirror type)
    {
      for (var current = type; current != null; current = current.BaseType)
        yield return current;
    }

    /// <summary>
    /// Reads a type's methods from the runtime on first use for each domain and type; if two
    /// threads race, GetOrAdd may read them twice but keeps one array.
    /// </summary>
    [NotNull]
    private MethodMirror[] GetMethods([NotNull] TypeMirror type) => myMethods.GetOrAdd((type.Assembly.Domain.Id, type.Id), _ => type.GetMethods());

    /// <summary>
    /// Every type passed in must be backed by the soft debugger's lite metadata, or the cast
    /// throws.
    /// </summary>
    [NotNull]
    private static TypeMirror Mirror([NotNull] IReifiedType type) => ((SoftMetadataTypeLite)type.MetadataType).Mirror;

    /// <summary>
    /// The untyped interface members forward to the typed ones above.
    /// </summary>
    IResolutionResult IDebuggerMethodResolver.ResolveStaticMethod(IStackFrame stackFrame, string methodName, IReifiedType ownerType,
      IReifiedType[] invocationGenericTypeArgs, params IReifiedType[] argTypes) =>
      ResolveStaticMethod(stackFrame, methodName, ownerType, invocationGenericTypeArgs, argTypes);

    IResolutionResult IDebuggerMethodResolver.ResolveInstanceMethod(IStackFrame stackFrame, string methodName, IReifiedType ownerType,
      IReifiedType[] invocationGenericTypeArgs, params IReifiedType[] argTypes) =>
      ResolveInstanceMethod(stackFrame, methodName, ownerType, invocationGenericTypeArgs, argTypes);

    IResolutionResult IDebuggerMethodResolver.ResolveOwnMethod(IStackFrame stackFrame, string methodName, IReifiedType ownerType,
      IReifiedType[] invocationGenericTypeArgs, IReifiedType[] argTypes, BindingFlags flags) =>
      ResolveOwnMethod(stackFrame, methodName, ownerType, invocationGenericTypeArgs, argTypes, flags);

    IResolutionResult IDebuggerMethodResolver.ResolveExtensionMethod(IStackFrame stackFrame, string methodName, IReifiedType receiverType,
      IReifiedType[] invocationGenericTypeArgs, IReifiedType[] argTypes) =>
      ResolveExtensionMethod(stackFrame, methodName, receiverType, invocationGenericTypeArgs, argTypes);

    IResolutionResult IDebuggerMethodResolver.ResolveUserConversionOperator(IStackFrame stackFrame, IReifiedType from, IReifiedType to) =>
      ResolveUserConversionOperator(stackFrame, from, to);

    IResolutionResult IDebuggerMethodResolver.ResolveConstructor(IStackFrame stackFrame, IReifiedType type, params IReifiedType[] argTypes) =>
      ResolveConstructor(stackFrame, type, argTypes);

    IResolutionResult IDebuggerMethodResolver.ResolveStaticConstructor(IStackFrame stackFrame, IReifiedType type) =>
      ResolveStaticConstructor(stackFrame, type);
  }
}
