using JetBrains.Annotations;

namespace Mono.Debugging.Client
{
  /// <summary>A call in a source span, as the host's syntax gives it: the method it names and the call's text.</summary>
  public sealed record ExpressionCallSite([NotNull] string MethodName, [NotNull] string Text);
}
