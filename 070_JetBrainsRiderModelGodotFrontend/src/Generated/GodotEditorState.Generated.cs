#pragma warning disable 1591
namespace JetBrains.Rider.Model.Godot.FrontendBackend
{
  /// <summary>The state of the Godot editor, as the IDE sees it.</summary>
  public enum GodotEditorState
  {
  }
}
