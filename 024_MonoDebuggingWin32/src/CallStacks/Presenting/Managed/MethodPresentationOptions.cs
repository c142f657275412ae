/*
 * Records, for each kind of method (MoveNext, lambda, local function, async kick-off and
 * everything else), whether it is shown raw or enhanced.
 */
using JetBrains.Annotations;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed;

public sealed record MethodPresentationOptions
{
  [NotNull]
  public static MethodPresentationOptions Raw { get; } = new()
  {
    MoveNext = MethodPresentationMode.Raw,
    Lambda = MethodPresentationMode.Raw,
    LocalFunction = MethodPresentationMode.Raw,
    AsyncKickOff = MethodPresentationMode.Raw,
    Other = MethodPresentationMode.Raw
  };

  public MethodPresentationMode MoveNext { get; init; }
  public MethodPresentationMode Lambda { get; init; }
  public MethodPresentationMode LocalFunction { get; init; }
  public MethodPresentationMode AsyncKickOff { get; init; }
  public MethodPresentationMode Other { get; init; }
}
