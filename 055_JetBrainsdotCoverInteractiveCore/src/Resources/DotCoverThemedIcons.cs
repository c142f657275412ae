/*
 * Declares the icon ids of the coverage views. Each nested class holds one static IconId whose
 * text is the class's own name, taken through nameof. Callers refer to an icon by its class, as in
 * CoverageTreeNodeMethod.Id.
 */
using JetBrains.UI.Icons;

namespace JetBrains.dotCover.Interactive.Core.Resources
{
  /// <summary>
  /// The coverage views' icons, each named after its class.
  /// </summary>
  public static class DotCoverThemedIcons
  {
    /// <summary>
    /// Each Id is a static readonly field, made once when its class is first used and shared after
    /// that. Renaming a class also changes its id's text, since nameof supplies it.
    /// </summary>
    public sealed class CoverageTreeNodeAnonymousMethod { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeAnonymousMethod)); }
    public sealed class CoverageTreeNodeAssembly { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeAssembly)); }
    public sealed class CoverageTreeNodeClass { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeClass)); }
    public sealed class CoverageTreeNodeConstructor { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeConstructor)); }
    public sealed class CoverageTreeNodeEvent { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeEvent)); }
    public sealed class CoverageTreeNodeExtensionMethod { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeExtensionMethod)); }
    public sealed class CoverageTreeNodeIndexer { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeIndexer)); }
    public sealed class CoverageTreeNodeInterface { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeInterface)); }
    public sealed class CoverageTreeNodeLocalFunction { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeLocalFunction)); }
    public sealed class CoverageTreeNodeMethod { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeMethod)); }
    /// <summary>
    /// The ids from here to CoverageTreeNodeModifierStatic are named for the modifiers internal,
    /// private, protected, protected internal and static.
    /// </summary>
    public sealed class CoverageTreeNodeModifierInternal { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeModifierInternal)); }
    public sealed class CoverageTreeNodeModifierPrivate { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeModifierPrivate)); }
    public sealed class CoverageTreeNodeModifierProtected { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeModifierProtected)); }
    public sealed class CoverageTreeNodeModifierProtectedInternal { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeModifierProtectedInternal)); }
    public sealed class CoverageTreeNodeModifierStatic { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeModifierStatic)); }
    public sealed class CoverageTreeNodeNamespace { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeNamespace)); }
    public sealed class CoverageTreeNodeOwnCoverage { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeOwnCoverage)); }
    public sealed class CoverageTreeNodeProject { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeProject)); }
    public sealed class CoverageTreeNodeProperty { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeProperty)); }
    public sealed class CoverageTreeNodeRegularRoot { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeRegularRoot)); }
    public sealed class CoverageTreeNodeSolutionFolder { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeSolutionFolder)); }
    public sealed class CoverageTreeNodeSolutionRoot { public static readonly IconId Id = new IconId(nameof(CoverageTreeNodeSolutionRoot)); }
    /// <summary>
    /// This is the only id here whose name does not start with CoverageTreeNode; it is made the
    /// same way.
    /// </summary>
    public sealed class UnitTestingAppendToContinuousTestingSession { public static readonly IconId Id = new IconId(nameof(UnitTestingAppendToContinuousTestingSession)); }
    public sealed class Unknown { public static readonly IconId Id = new IconId(nameof(Unknown)); }
  }
}
