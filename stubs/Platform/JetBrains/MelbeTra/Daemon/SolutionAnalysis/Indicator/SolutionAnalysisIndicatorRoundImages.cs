// Stand-in for the vendor platform's SolutionAnalysisIndicatorRoundImages: the images of the
// solution-wide analysis' indicator, each a compiled icon by its name (frames of a progress by
// their index).
using System;
using System.Linq;
using JetBrains.UI.Icons;
using JetBrains.UI.Icons.CompiledIcons;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.Indicator
{
  /// <summary>
  /// Static icon ids of the analysis indicator, each a compiled icon of one pack, looked up by
  /// name; a progress set is a run of frames named by a base name plus an index from 0, with nine
  /// frames for each progress set and four for each animation set and for analyzing changes.
  /// </summary>
  public static class SolutionAnalysisIndicatorRoundImages
  {
    private static readonly Lazy<string> ourPack = new Lazy<string>(() => "SolutionAnalysisIndicator");

    private static IconId Icon(string name) => new CompiledIconId(ourPack, name);
    private static IconId[] Frames(string name, int count) => Enumerable.Range(0, count).Select(i => Icon(name + i)).ToArray();

    public static readonly IconId ourFinsihedErrorsImage = Icon("FinishedErrors");
    public static readonly IconId ourFinsihedWarningsImage = Icon("FinishedWarnings");
    public static readonly IconId ourFinsihedNoErrorsImage = Icon("FinishedNoErrors");
    public static readonly IconId ourOffImage = Icon("Off");
    public static readonly IconId ourCacheLockedImage = Icon("CacheLocked");
    public static readonly IconId ourPausedImage = Icon("Paused");
    public static readonly IconId[] ourErrorsProgressImages = Frames("ErrorsProgress", 9);
    public static readonly IconId[] ourWarningsProgressImages = Frames("WarningsProgress", 9);
    public static readonly IconId[] ourNoErrorsProgressImages = Frames("NoErrorsProgress", 9);
    public static readonly IconId[] ourLoadingProgressImages = Frames("LoadingProgress", 9);
    public static readonly IconId[] ourErrorsProgressAnimationImages = Frames("ErrorsProgressAnimation", 4);
    public static readonly IconId[] ourWarningsProgressAnimationImages = Frames("WarningsProgressAnimation", 4);
    public static readonly IconId[] ourNoErrorsProgressAnimationImages = Frames("NoErrorsProgressAnimation", 4);
    public static readonly IconId[] ourLoadingProgressAnimationImages = Frames("LoadingProgressAnimation", 4);
    public static readonly IconId[] ourAnalyzingChangesImages = Frames("AnalyzingChanges", 4);
  }
}
