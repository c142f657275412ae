using JetBrains.Annotations;

namespace Mono.Debugging.Win32.CallStacks.Presenting.Managed.Presenters
{
  /// <summary>Creates the presenter of the context's method when the method is of its kind; the factory asks its creators by priority, highest first.</summary>
  public interface IMethodPresenterCreator
  {
    [CanBeNull]
    IMethodPresenter TryCreate([NotNull] MethodPresentingContext context, [NotNull] CorMethodPresenterFactory factory);
  }
}
