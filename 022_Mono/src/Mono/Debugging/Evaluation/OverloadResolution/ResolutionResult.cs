using System;
using JetBrains.Annotations;

namespace Mono.Debugging.Evaluation.OverloadResolution
{
  /// <summary>The outcome of resolving a call: the method chosen with its type arguments, or why none was.</summary>
  public sealed class ResolutionResult<TType, TMethod> : IResolutionResult
  {
    private ResolutionResult(ResolutionResultKind kind, [CanBeNull] ResolutionMethodInfo<TType, TMethod> selectedCandidate, [NotNull] TType[] methodTypeArguments,
      bool paramsInvocation, [CanBeNull] string description)
    {
      Kind = kind;
      SelectedCandidate = selectedCandidate;
      MethodTypeArguments = methodTypeArguments;
      ParamsInvocation = paramsInvocation;
      Description = description;
    }

    public ResolutionResultKind Kind { get; }

    public bool ParamsInvocation { get; }

    /// <summary>The chosen method; null when none was chosen.</summary>
    [CanBeNull] public ResolutionMethodInfo<TType, TMethod> SelectedCandidate { get; }

    /// <summary>The method's type arguments, given or inferred.</summary>
    [NotNull] public TType[] MethodTypeArguments { get; }

    /// <summary>What was looked for, for the message of a failed resolution.</summary>
    [CanBeNull] public string Description { get; }

    [NotNull]
    public static ResolutionResult<TType, TMethod> Success([NotNull] ResolutionMethodInfo<TType, TMethod> selectedCandidate, [NotNull] TType[] methodTypeArguments,
      bool paramsInvocation = false) =>
      new(ResolutionResultKind.Success, selectedCandidate, methodTypeArguments, paramsInvocation, null);

    [NotNull]
    public static ResolutionResult<TType, TMethod> NoApplicableMethods([CanBeNull] string description = null) =>
      new(ResolutionResultKind.NoApplicableMethods, null, Array.Empty<TType>(), false, description);

    [NotNull]
    public static ResolutionResult<TType, TMethod> Ambiguous([CanBeNull] string description = null) =>
      new(ResolutionResultKind.Ambigious, null, Array.Empty<TType>(), false, description);

    public override string ToString() => Kind == ResolutionResultKind.Success ? $"{SelectedCandidate.Method}" : $"{Kind}: {Description}";
  }
}
