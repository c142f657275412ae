using JetBrains.Annotations;

namespace Mono.Debugging.Client
{
  /// <param name="Allowed">Represents whether the evaluation is allowed</param>
  /// <param name="NotAllowedReason">Specifies a reason when the evaluation is not allowed</param>
  /// <remarks>
  /// If <see cref="Allowed"/> is true, NotAllowedReason must be empty
  /// </remarks>
  public record EvaluationAllowedResult(bool Allowed, [CanBeNull] string NotAllowedReason)
  {
    /// <summary>
    /// Shared instance for the allowed case, with no reason text.
    /// </summary>
    public static EvaluationAllowedResult AllowedInstance = new EvaluationAllowedResult(true, null);
  }
}
