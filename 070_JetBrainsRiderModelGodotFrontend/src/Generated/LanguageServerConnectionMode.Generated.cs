#pragma warning disable 1591
namespace JetBrains.Rider.Model.Godot.FrontendBackend
{
  /// <summary>How the IDE connects to the Godot language server.</summary>
  public enum LanguageServerConnectionMode
  {
  }
}
