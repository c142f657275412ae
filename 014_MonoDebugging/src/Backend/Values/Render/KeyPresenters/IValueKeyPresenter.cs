using System.Threading;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client.Values.Render;

namespace Mono.Debugging.Backend.Values.Render.KeyPresenters
{
  /// <summary>
  /// Gives the name a value shows under. Of the presenters applicable to a value's reference, the one
  /// of the highest priority presents it.
  /// </summary>
  public interface IValueKeyPresenter<TValue> where TValue : class
  {
    int Priority { get; }

    bool IsApplicable([NotNull] IValueReference<TValue> reference, [NotNull] IPresentationOptions options);

    [NotNull]
    IValueKeyPresentation PresentKey([NotNull] IValueReference<TValue> valueReference, [NotNull] IPresentationOptions options, CancellationToken token);
  }
}
