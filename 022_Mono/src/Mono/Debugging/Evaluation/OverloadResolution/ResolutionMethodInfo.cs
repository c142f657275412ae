using JetBrains.Annotations;

namespace Mono.Debugging.Evaluation.OverloadResolution
{
  /// <summary>A candidate method of an overload resolution, with the constructed type it is a member of.</summary>
  public sealed record ResolutionMethodInfo<TType, TMethod>([NotNull] TMethod Method, [NotNull] TType OwnerType);

  public static class ResolutionMethodInfo
  {
    [NotNull]
    public static ResolutionMethodInfo<TType, TMethod> Create<TType, TMethod>([NotNull] TMethod method, [NotNull] TType ownerType) =>
      new(method, ownerType);
  }

  /// <summary>An argument of a call being resolved: its type, and its name when it is passed by name.</summary>
  public sealed record ResolutionArgumentInfo<TType>([NotNull] TType Type, [CanBeNull] string Name = null);
}
