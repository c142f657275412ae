using System.Collections.Generic;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.Render.ChildrenRenderers
{
  /// <summary>
  /// Gives the children a value shows when it is expanded (its members, elements, a proxy's view).
  /// The renderers applicable to a value are asked in order of priority, highest first; an
  /// exclusive one's children end the list.
  /// </summary>
  public interface IChildrenRenderer<TValue>
  {
    int Priority { get; }

    bool IsExclusive { get; }

    /// <param name="role">The value's role.</param>
    /// <param name="type">The value's exact type.</param>
    /// <param name="options">How values are shown.</param>
    /// <param name="dataHolder">Data the renderers of the value share while rendering it.</param>
    bool IsApplicable([NotNull] IValueRole role, [NotNull] IMetadataTypeLite type, [NotNull] IPresentationOptions options, [NotNull] IUserDataHolder dataHolder);

    [NotNull]
    IEnumerable<IValueEntity> GetChildren([NotNull] IValueRole role, [NotNull] IMetadataTypeLite instanceType, [NotNull] IPresentationOptions options,
      [NotNull] IUserDataHolder dataHolder, CancellationToken token);
  }

  public static class ChildrenRenderersUtil
  {
    /// <summary>
    /// The children of a value by the renderers: those of each applicable renderer in order of
    /// priority, up to and including the first exclusive one.
    /// </summary>
    [NotNull]
    public static IEnumerable<IValueEntity> RenderChildren<TValue>([NotNull] IEnumerable<IChildrenRenderer<TValue>> renderers, [NotNull] IValueRole role,
      [NotNull] IMetadataTypeLite type, [NotNull] IPresentationOptions options, CancellationToken token)
    {
      var dataHolder = new UserDataHolder();
      foreach (var renderer in System.Linq.Enumerable.OrderByDescending(renderers, x => x.Priority))
      {
        token.ThrowIfCancellationRequested();
        if (!renderer.IsApplicable(role, type, options, dataHolder))
          continue;
        foreach (var child in renderer.GetChildren(role, type, options, dataHolder, token))
          yield return child;
        if (renderer.IsExclusive)
          yield break;
      }
    }
  }
}
