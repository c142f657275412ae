/*
 * Resolves which method of the debuggee's metadata a call binds to. Each public entry point turns
 * its reified types into metadata types, gathers candidate methods by name and binding flags, and
 * hands them to ResolveFromCandidateList, which feeds the core Resolve. Candidates come from the
 * owner alone or from the owner followed by its base types. Resolve checks or infers type
 * arguments, substitutes them into the parameter types, drops later duplicates of a signature
 * already seen, and scores each candidate in normal and then expanded params form, picking the
 * highest score. Every type question (conversion, equality, optionality, substitution) goes
 * through the shared entity properties object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Autofac;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Evaluation.OverloadResolution;
using Mono.Debugging.Evaluation.RuntimeInvocation;
using Mono.Debugging.Metadata;
using Mono.Debugging.MetadataLite.JetMetadataLite;
using Mono.Debugging.Win32.OverloadResolution;
using TypeSystem;

namespace Mono.Debugging.Win32.RuntimeInvocation
{
  /// <summary>
  /// Finds the method of the debuggee's metadata that a call names: among the methods of the owner
  /// type (and its bases) with the name, those whose parameters take the arguments (by the entity
  /// properties' implicit conversions; parameters left out must be optional; the arguments past the
  /// fixed ones may fill a params array), the one whose parameter types match the arguments' the
  /// most exactly. A generic method's type arguments are the call's, else those the arguments give
  /// its parameters. An override stands for the methods of the same signature of the base types.
  /// </summary>
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorDebuggerMethodResolver : IDebuggerMethodResolver<IMetadataType, IMetadataMethod>
  {
    /// <summary>
    /// Answers every type question the resolver asks: parameter lists, type-parameter substitution,
    /// equality, implicit conversion, optional and params parameters, and base types.
    /// </summary>
    private readonly CorDebuggerEntityProperties myProperties;

    public CorDebuggerMethodResolver([NotNull] CorDebuggerEntityProperties properties) => myProperties = properties;

    /// <summary>
    /// Searches the owner and its base types for static methods of any accessibility.
    /// </summary>
    public ResolutionResult<IMetadataType, IMetadataMethod> ResolveStaticMethod(IStackFrame stackFrame, string methodName, IReifiedType ownerType,
      IReifiedType[] invocationGenericTypeArgs, params IReifiedType[] argTypes) =>
      Resolve(stackFrame, Metadata(ownerType), methodName, true, invocationGenericTypeArgs, argTypes, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

    /// <summary>
    /// Same search as ResolveStaticMethod but for instance methods, so inherited overloads compete
    /// with the owner's own.
    /// </summary>
    public ResolutionResult<IMetadataType, IMetadataMethod> ResolveInstanceMethod(IStackFrame stackFrame, string methodName, IReifiedType ownerType,
      IReifiedType[] invocationGenericTypeArgs, params IReifiedType[] argTypes) =>
      Resolve(stackFrame, Metadata(ownerType), methodName, true, invocationGenericTypeArgs, argTypes, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    /// <summary>
    /// Searches only the owner's own methods, with flags the caller chooses, so base-type methods
    /// are never candidates.
    /// </summary>
    public ResolutionResult<IMetadataType, IMetadataMethod> ResolveOwnMethod(IStackFrame stackFrame, string methodName, IReifiedType ownerType,
      IReifiedType[] invocationGenericTypeArgs, IReifiedType[] argTypes, BindingFlags flags) =>
      Resolve(stackFrame, Metadata(ownerType), methodName, false, invocationGenericTypeArgs, argTypes, flags);

    /// <summary>The static methods with the name marked as extensions, of the receiver's type and its bases, whose first parameter takes the receiver.</summary>
    public ResolutionResult<IMetadataType, IMetadataMethod> ResolveExtensionMethod(IStackFrame stackFrame, string methodName, IReifiedType receiverType,
      IReifiedType[] invocationGenericTypeArgs, IReifiedType[] argTypes)
    {
      // The candidates come only from the receiver's type and its base types, not from other
      // static classes, and each must be static and carry ExtensionAttribute.
      var candidates = SelfAndBaseTypes(Metadata(receiverType))
        .SelectMany(owner => Methods(owner).Where(m => m.IsStatic && m.Name == methodName && m.HasCustomAttribute("System.Runtime.CompilerServices.ExtensionAttribute"))
          .Select(m => ResolutionMethodInfo.Create(m, owner)))
        .ToList();
      // The receiver's type is put first among the arguments so it is matched against the
      // extension's first parameter; a null argTypes counts as no further arguments.
      return ResolveFromCandidateList(stackFrame, invocationGenericTypeArgs, new[] { receiverType }.Concat(argTypes ?? Array.Empty<IReifiedType>()).ToArray(), candidates);
    }

    public ResolutionResult<IMetadataType, IMetadataMethod> ResolveUserConversionOperator(IStackFrame stackFrame, IReifiedType from, IReifiedType to)
    {
      var target = Metadata(to);
      // Operators are looked up on both the source and the target type. A candidate is kept only
      // when its return type equals the target after the declaring class's type parameters are
      // substituted; the source type is the single argument, so Score then decides which operators
      // take it.
      var candidates = new[] { Metadata(from), target }
        .SelectMany(owner => Methods(owner).Where(m => m.IsStatic && m.Name is "op_Implicit" or "op_Explicit" &&
                                                       myProperties.Equals(myProperties.SubstituteClassTypeParameters(ResolutionMethodInfo.Create(m, owner), m.Signature.ReturnType), target))
          .Select(m => ResolutionMethodInfo.Create(m, owner)))
        .ToList();
      return ResolveFromCandidateList(stackFrame, Array.Empty<IReifiedType>(), new[] { from }, candidates);
    }

    /// <summary>
    /// Constructors are searched on the type itself only, with no explicit type arguments.
    /// </summary>
    public ResolutionResult<IMetadataType, IMetadataMethod> ResolveConstructor(IStackFrame stackFrame, IReifiedType type, params IReifiedType[] argTypes) =>
      Resolve(stackFrame, Metadata(type), ".ctor", false, Array.Empty<IReifiedType>(), argTypes, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    /// <summary>
    /// A type initializer is taken to be a static non-public method named .cctor with no arguments.
    /// </summary>
    public ResolutionResult<IMetadataType, IMetadataMethod> ResolveStaticConstructor(IStackFrame stackFrame, IReifiedType type) =>
      Resolve(stackFrame, Metadata(type), ".cctor", false, Array.Empty<IReifiedType>(), Array.Empty<IReifiedType>(), BindingFlags.Static | BindingFlags.NonPublic);

    public ResolutionResult<IMetadataType, IMetadataMethod> ResolveFromCandidateList(IStackFrame stackFrame, IReifiedType[] invocationGenericTypeArgs,
      IReifiedType[] actualArgTypes, IList<ResolutionMethodInfo<IMetadataType, IMetadataMethod>> candidates)
    {
      // A null entry stays null and stands for a null argument, which Score matches against any
      // reference or nullable parameter type; a null array is read as no arguments.
      var arguments = (actualArgTypes ?? Array.Empty<IReifiedType>()).Select(x => x == null ? null : Metadata(x)).ToArray();
      var typeArgs = (invocationGenericTypeArgs ?? Array.Empty<IReifiedType>()).Select(Metadata).ToArray();
      return Resolve(candidates, typeArgs, arguments);
    }

    /// <summary>The best of the candidates for arguments of the types given (null for a null argument) and the call's type arguments.</summary>
    [NotNull]
    public ResolutionResult<IMetadataType, IMetadataMethod> Resolve([NotNull] IEnumerable<ResolutionMethodInfo<IMetadataType, IMetadataMethod>> candidates,
      [NotNull] IMetadataType[] typeArgs, [NotNull] IMetadataType[] arguments)
    {
      // Holds the signatures already taken. Candidates arrive with the type's own methods first
      // and base types after, so a derived method with the same substituted parameter types and
      // type-argument count hides the base one. Example: Derived.Foo(int) and Base.Foo(int) both
      // give "System.Int32`0", so only Derived.Foo is scored.
      var signatures = new HashSet<string>();
      var applicable = new List<(ResolutionMethodInfo<IMetadataType, IMetadataMethod> candidate, IMetadataType[] typeArgs, bool expanded, int score)>();
      var list = candidates.ToList();
      foreach (var candidate in list)
      {
        // A candidate whose type arguments cannot be fixed is skipped before any scoring.
        var methodTypeArgs = MethodTypeArguments(candidate, typeArgs, arguments);
        if (methodTypeArgs == null)
          continue;
        // Class and method type parameters are replaced, so List<T>.Add(T) called on a List<int>
        // is scored against System.Int32.
        var parameters = myProperties.GetParameters(candidate.Method)
          .Select(p => (parameter: p, type: myProperties.SubstituteAllTypeParameters(candidate, p.Type, methodTypeArgs))).ToArray();
        if (!signatures.Add(string.Join(",", parameters.Select(x => x.type.FullName)) + "`" + methodTypeArgs.Length))
          continue;
        // The normal form is tried first; the expanded form is tried only when that fails, the
        // last parameter is params and its substituted type is an array. Example: M(string s,
        // params int[] xs) with (string, int, int) scores -1 normally because 3 arguments exceed 2
        // parameters; expanded, fixedCount is 1, the string scores 1 and each int scores 1 against
        // the element type, giving 3.
        var score = Score(parameters, arguments, false);
        var expanded = false;
        if (score < 0 && parameters.Length > 0 && myProperties.IsParams(parameters[^1].parameter) && myProperties.IsArrayType(parameters[^1].type))
        {
          score = Score(parameters, arguments, true);
          expanded = true;
        }

        if (score >= 0)
          applicable.Add((candidate, methodTypeArgs, expanded, score));
      }

      // Names the method and the argument types in the failure results; with no candidates the
      // name part is empty.
      var description = $"{list.FirstOrDefault()?.Method.Name}({string.Join(", ", arguments.Select(x => x?.FullName ?? "null"))})";
      // Higher scores come first, and at an equal score the normal form sorts before the expanded
      // one.
      var best = applicable.OrderByDescending(x => x.score).ThenBy(x => x.expanded).ToList();
      if (best.Count == 0)
        return ResolutionResult<IMetadataType, IMetadataMethod>.NoApplicableMethods(description);
      // The result is ambiguous only when the top two tie on both score and form; a tie in score
      // where only one is expanded goes to the normal form.
      if (best.Count > 1 && best[1].score == best[0].score && best[1].expanded == best[0].expanded)
        return ResolutionResult<IMetadataType, IMetadataMethod>.Ambiguous(description);
      return ResolutionResult<IMetadataType, IMetadataMethod>.Success(best[0].candidate, best[0].typeArgs, best[0].expanded);
    }

    /// <summary>The call's type arguments, or for a generic method called without them, those the arguments give its parameters; null when they do not fit.</summary>
    [CanBeNull]
    private IMetadataType[] MethodTypeArguments(ResolutionMethodInfo<IMetadataType, IMetadataMethod> candidate, IMetadataType[] typeArgs, IMetadataType[] arguments)
    {
      var count = myProperties.GetMethodGenericParameters(candidate.Method).Length;
      // Explicit type arguments are used as given when their count matches and otherwise reject
      // the candidate; a non-generic method called without them gets the empty array and passes.
      if (typeArgs.Length > 0)
        return typeArgs.Length == count ? typeArgs : null;
      if (count == 0)
        return typeArgs;
      // Inference looks only at parameters whose type is exactly a method type parameter, so T is
      // inferred from a T parameter but not from T[] or List<T>. The first argument bound to a
      // type parameter wins, and null arguments bind nothing. Example: M<T>(T a, T b) with (int,
      // string) gives T = int, and Score then checks the string against int.
      var inferred = new IMetadataType[count];
      var parameters = myProperties.GetParameters(candidate.Method);
      for (var i = 0; i < parameters.Length && i < arguments.Length; i++)
        if (arguments[i] != null && myProperties.IsMethodTypeParameter(parameters[i].Type, candidate.Method))
          inferred[myProperties.GetMethodTypeParameterIndex(parameters[i].Type, candidate.Method)] ??= arguments[i];
      // Any type parameter left uninferred rejects the candidate.
      return inferred.Any(x => x == null) ? null : inferred;
    }

    /// <summary>How well the arguments fit the parameters: -1 when they don't, else the count of arguments of exactly the parameter's type.</summary>
    private int Score((IMetadataParameter parameter, IMetadataType type)[] parameters, IMetadataType[] arguments, bool expanded)
    {
      // In expanded form the last parameter is the params array, and arguments from fixedCount on
      // are matched against its element type. The normal form allows no more arguments than
      // parameters; the expanded form needs at least the fixed ones.
      var fixedCount = expanded ? parameters.Length - 1 : parameters.Length;
      if (expanded ? arguments.Length < fixedCount : arguments.Length > parameters.Length)
        return -1;
      var score = 0;
      for (var i = 0; i < arguments.Length; i++)
      {
        var parameterType = i < fixedCount ? parameters[i].type : myProperties.GetArrayElementType(parameters[^1].type);
        var argument = arguments[i];
        if (argument == null)
        {
          // A null argument fits only a reference or nullable parameter type, and it never adds to
          // the score.
          if (!myProperties.IsReferenceType(parameterType) && !myProperties.IsNullable(parameterType))
            return -1;
        }
        else if (myProperties.Equals(argument, parameterType))
          score++;
        else if (!myProperties.IsImplicitlyConvertibleTo(argument, parameterType))
          return -1;
      }

      // Missing trailing parameters must be optional. In expanded form arguments.Length is already
      // at least fixedCount, so this loop does not run.
      for (var i = arguments.Length; i < fixedCount; i++)
        if (!myProperties.IsOptional(parameters[i].parameter))
          return -1;
      return score;
    }

    private ResolutionResult<IMetadataType, IMetadataMethod> Resolve(IStackFrame stackFrame, [NotNull] IMetadataType owner, [NotNull] string name, bool withBaseTypes,
      IReifiedType[] invocationGenericTypeArgs, IReifiedType[] argTypes, BindingFlags flags)
    {
      // With base types, the owner's methods are listed before inherited ones, and Resolve's
      // signature check relies on that order.
      var candidates = (withBaseTypes ? SelfAndBaseTypes(owner) : new[] { owner })
        .SelectMany(type => Methods(type).Where(m => m.Name == name && m.MatchesFlags(flags)).Select(m => ResolutionMethodInfo.Create(m, type)))
        .ToList();
      return ResolveFromCandidateList(stackFrame, invocationGenericTypeArgs, argTypes, candidates);
    }

    [NotNull]
    private IEnumerable<IMetadataType> SelfAndBaseTypes([NotNull] IMetadataType type)
    {
      // Yields the type itself first, then walks up until GetBaseType gives null.
      for (var current = type; current != null; current = myProperties.GetBaseType(current))
        yield return current;
    }

    /// <summary>
    /// Only class types list methods; any other metadata type yields no candidates.
    /// </summary>
    [NotNull]
    private static IEnumerable<IMetadataMethod> Methods([NotNull] IMetadataType type) =>
      type is IMetadataClassType classType ? classType.Type.GetMethods() : Array.Empty<IMetadataMethod>();

    /// <summary>
    /// Throws InvalidCastException when the reified type's metadata is not a JetMetadataTypeLite.
    /// </summary>
    [NotNull]
    private static IMetadataType Metadata([NotNull] IReifiedType type) => ((JetMetadataTypeLite)type.MetadataType).MetadataType;

    /// <summary>
    /// The untyped interface members forward to the typed ones, so both give the same results.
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
