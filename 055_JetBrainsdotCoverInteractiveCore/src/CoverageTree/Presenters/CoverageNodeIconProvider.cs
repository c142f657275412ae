/*
 * Maps a coverage-tree node's kind and modifier flags to an icon id and caches each result per
 * kind/modifier pair. GetIcon finds a base icon for the kind, or falls back to an unknown icon and
 * logs an error. It then collects an overlay for every modifier flag that is set and composes the
 * overlays over the base icon. Only the cache changes after construction, and every access to it
 * happens under a lock on the cache itself.
 */
namespace JetBrains.dotCover.Interactive.Core.CoverageTree.Presenters
{
  using System.Collections.Generic;
  using JetBrains;
  using JetBrains.Application;
  using JetBrains.Application.Parts;
  using JetBrains.Application.UI.Icons.ComposedIcons;
  using JetBrains.dotCover.Shared.CoverageTree;
  using JetBrains.dotCover.Interactive.Core.CoverageTree.Presenters.Interface;
  using JetBrains.dotCover.Interactive.Core.Resources;
  using JetBrains.UI.Icons;
  using JetBrains.Util;
  using JetBrains.Util.Logging;

  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class CoverageNodeIconProvider : ICoverageNodeIconProvider
  {
    #region Private fields

    /// <summary>
    /// Several kinds share one icon. Record uses the class icon and AutoProperty uses the property
    /// icon. Accessors, event adders, removers and raisers, and internal-compiled or unresolved
    /// state-machine methods all use the plain method icon.
    /// </summary>
    private readonly Dictionary<CoverageNodeKind, IconId> myNodeKindIcons = new Dictionary<CoverageNodeKind, IconId>
    {
      {CoverageNodeKind.Root, DotCoverThemedIcons.CoverageTreeNodeRegularRoot.Id},
      {CoverageNodeKind.SolutionRoot, DotCoverThemedIcons.CoverageTreeNodeSolutionRoot.Id},
      {CoverageNodeKind.SolutionFolder, DotCoverThemedIcons.CoverageTreeNodeSolutionFolder.Id},
      {CoverageNodeKind.Project, DotCoverThemedIcons.CoverageTreeNodeProject.Id},
      {CoverageNodeKind.Assembly, DotCoverThemedIcons.CoverageTreeNodeAssembly.Id},
      {CoverageNodeKind.Namespace, DotCoverThemedIcons.CoverageTreeNodeNamespace.Id},
      {CoverageNodeKind.Class, DotCoverThemedIcons.CoverageTreeNodeClass.Id},
      {CoverageNodeKind.Record, DotCoverThemedIcons.CoverageTreeNodeClass.Id},
      {CoverageNodeKind.Interface, DotCoverThemedIcons.CoverageTreeNodeInterface.Id},
      {CoverageNodeKind.Method, DotCoverThemedIcons.CoverageTreeNodeMethod.Id},
      {CoverageNodeKind.LocalFunction, DotCoverThemedIcons.CoverageTreeNodeLocalFunction.Id},
      {CoverageNodeKind.Property, DotCoverThemedIcons.CoverageTreeNodeProperty.Id},
      {CoverageNodeKind.AutoProperty, DotCoverThemedIcons.CoverageTreeNodeProperty.Id},
      {CoverageNodeKind.PropertyGetter, DotCoverThemedIcons.CoverageTreeNodeMethod.Id},
      {CoverageNodeKind.PropertySetter, DotCoverThemedIcons.CoverageTreeNodeMethod.Id},
      {CoverageNodeKind.PropertyInitOnlySetter, DotCoverThemedIcons.CoverageTreeNodeMethod.Id},
      {CoverageNodeKind.Event, DotCoverThemedIcons.CoverageTreeNodeEvent.Id},
      {CoverageNodeKind.EventAdder, DotCoverThemedIcons.CoverageTreeNodeMethod.Id},
      {CoverageNodeKind.EventRemover, DotCoverThemedIcons.CoverageTreeNodeMethod.Id},
      {CoverageNodeKind.EventRaiser, DotCoverThemedIcons.CoverageTreeNodeMethod.Id},
      {CoverageNodeKind.Indexer, DotCoverThemedIcons.CoverageTreeNodeIndexer.Id},
      {CoverageNodeKind.Constructor, DotCoverThemedIcons.CoverageTreeNodeConstructor.Id},
      {CoverageNodeKind.AnonymousMethod, DotCoverThemedIcons.CoverageTreeNodeAnonymousMethod.Id},
      {CoverageNodeKind.OwnCoverage, DotCoverThemedIcons.CoverageTreeNodeOwnCoverage.Id},
      {CoverageNodeKind.ExtensionMethod, DotCoverThemedIcons.CoverageTreeNodeExtensionMethod.Id},
      {CoverageNodeKind.InternalCompiledMethod, DotCoverThemedIcons.CoverageTreeNodeMethod.Id},
      {CoverageNodeKind.UnresolvedStateMachineMethod, DotCoverThemedIcons.CoverageTreeNodeMethod.Id}
    };

    /// <summary>
    /// Each entry whose flag is present in a node's modifier adds its own overlay, so one node can
    /// get several.
    /// </summary>
    private readonly Dictionary<CoverageNodeModifier, IconId> myNodeModifierIcons = new Dictionary<CoverageNodeModifier, IconId>
    {
      {CoverageNodeModifier.Private, DotCoverThemedIcons.CoverageTreeNodeModifierPrivate.Id},
      {CoverageNodeModifier.Protected, DotCoverThemedIcons.CoverageTreeNodeModifierProtected.Id},
      {CoverageNodeModifier.Internal, DotCoverThemedIcons.CoverageTreeNodeModifierInternal.Id},
      {CoverageNodeModifier.ProtectedInternal, DotCoverThemedIcons.CoverageTreeNodeModifierProtectedInternal.Id},
      {CoverageNodeModifier.Static, DotCoverThemedIcons.CoverageTreeNodeModifierStatic.Id}
    };

    private readonly IconId myUndefinedIcon = DotCoverThemedIcons.Unknown.Id;
    /// <summary>
    /// Ensures CompositeIconId.Compose runs at most once per kind/modifier pair; entries are never
    /// removed.
    /// </summary>
    private readonly IDictionary<Pair<CoverageNodeKind, CoverageNodeModifier>, IconId> myCache = new Dictionary<Pair<CoverageNodeKind, CoverageNodeModifier>, IconId>();
    private readonly ILogger myLogger = Logger.GetLogger<CoverageNodeIconProvider>();

    #endregion

    #region ICoverageNodeIconProvider

    public virtual IconId GetIcon(CoverageNodeKind kind, CoverageNodeModifier modifier)
    {
      // The component may be called from any thread, and Dictionary is not safe for concurrent
      // writes, so the lookup and the insert happen together under this lock.
      lock (myCache)
      {
        var cacheKey = new Pair<CoverageNodeKind, CoverageNodeModifier>(kind, modifier);

        if (myCache.TryGetValue(cacheKey, out var result))
        {
          return result;
        }

        // An unsupported kind still gets a usable icon. Because the result is cached below, the
        // error is logged once per distinct pair, not on every call.
        if (!myNodeKindIcons.TryGetValue(kind, out result))
        {
          result = myUndefinedIcon;
          myLogger.Error($"Node kind '{kind}' is not supported");
        }

        var iconIds = new List<IconId>();
        foreach (var pair in myNodeModifierIcons)
        {
          // An entry matches only when all of its bits are present in modifier.
          if ((modifier & pair.Key) != pair.Key)
          {
            continue;
          }

          iconIds.Add(pair.Value);
        }

        // With no matching modifier, the bare kind icon is returned uncomposed. Otherwise the kind
        // icon goes first: for example, Method whose modifier has only Static set gives
        // Compose(methodIcon, staticIcon).
        if (iconIds.Count > 0)
        {
          iconIds.Insert(0, result);
          result = CompositeIconId.Compose(iconIds.ToArray());
        }

        myCache[cacheKey] = result;
        return result;
      }
    }

    #endregion
  }
}
