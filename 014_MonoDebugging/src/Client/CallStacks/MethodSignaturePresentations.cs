using JetBrains.Annotations;

namespace Mono.Debugging.Client.CallStacks
{
  /// <summary>
  /// Multiple presentation of the same stack frame that potentially can be enhanced by SDK provider (a.k.a. 'debugger specific' or 'debugger proprietary').
  /// </summary>
  public sealed class MethodSignaturePresentations
  {
    public MethodSignaturePresentations([NotNull] MethodSignaturePresentation raw, [NotNull] MethodSignaturePresentation enhanced)
    {
      Raw = raw;
      Enhanced = enhanced;
    }

    /// <summary>
    /// Uses one instance for both Raw and Enhanced, for backends with nothing to add beyond the raw
    /// form.
    /// </summary>
    [NotNull]
    public static MethodSignaturePresentations For([NotNull] MethodSignaturePresentation presentation)
    {
      return new MethodSignaturePresentations(presentation, presentation);
    }

    [NotNull]
    public static MethodSignaturePresentations Empty { get; } = For(MethodSignaturePresentation.Empty);

    /// <summary>
    /// Raw backends presentation.
    /// </summary>
    [NotNull]
    public MethodSignaturePresentation Raw { get; }

    /// <summary>
    /// Enhanced presentation that at the end is used to determine the full stack frame name.
    /// </summary>
    [NotNull]
    public MethodSignaturePresentation Enhanced { get; }
  }
}
