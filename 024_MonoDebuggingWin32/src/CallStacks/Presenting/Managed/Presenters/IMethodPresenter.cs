using JetBrains.Annotations;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed.Presenters
{
  /// <summary>
  /// Presents one method of a chain (a lambda, then the method it is written in, ...) into the
  /// signature, by its place in the chain.
  /// </summary>
  public interface IMethodPresenter
  {
    void PresentAsFirst([NotNull] MethodSignatureBuilder builder);

    void PresentAsSingle([NotNull] MethodSignatureBuilder builder);

    void PresentAsMiddle([NotNull] MethodSignatureBuilder builder);

    void PresentAsLast([NotNull] MethodSignatureBuilder builder);

    /// <summary>The presenter of the method this one is written in; null at the end of the chain.</summary>
    [CanBeNull]
    IMethodPresenter GetNext();
  }
}
