using System.Windows;

namespace LanraRio.Wpf.XamlReloader.Preserving.Tracking;

/// <summary>
/// The dirty state of the tracked property of an object.
/// </summary>
public enum DirtyState {
  /// <summary>
  /// Unknown is the default value, so uninitialised state is never read as Clean.
  /// </summary>
  Unknown,
  Clean,
  Dirty,
}
