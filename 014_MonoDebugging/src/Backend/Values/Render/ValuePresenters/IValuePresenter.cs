using System.Threading;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.Render.ValuePresenters
{
  /// <summary>
  /// Gives the text a value shows. Of the presenters applicable to a value, the one of the highest
  /// priority presents it.
  /// </summary>
  public interface IValuePresenter<TValue>
  {
    int Priority { get; }

    /// <param name="role">The value's role.</param>
    /// <param name="instanceType">The value's exact type; null when unknown.</param>
    /// <param name="options">How values are shown.</param>
    /// <param name="dataHolder">Data the presenters of the value share while presenting it.</param>
    bool IsApplicable([NotNull] IValueRole role, [CanBeNull] IMetadataTypeLite instanceType, [NotNull] IPresentationOptions options, [NotNull] IUserDataHolder dataHolder);

    [NotNull]
    IValuePresentation PresentValue([NotNull] IValueRole role, [CanBeNull] IMetadataTypeLite instanceType, [NotNull] IPresentationOptions options,
      [NotNull] IUserDataHolder dataHolder, CancellationToken token);
  }
}
