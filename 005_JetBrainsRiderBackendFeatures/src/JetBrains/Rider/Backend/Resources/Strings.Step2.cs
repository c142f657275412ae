namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the files of the editor features (the second build step) read and
  /// that no other piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    public static string InlineDocHighlightingGroup_Text => ResourceManager.GetString("InlineDocHighlightingGroup_Text", null);
    public static string InjectionMarksHighlightingGroup_Text => ResourceManager.GetString("InjectionMarksHighlightingGroup_Text", null);
    public static string CommentSettingsKeyName => ResourceManager.GetString("CommentSettingsKeyName", null);
    public static string ShouldMoveCaretToNextLineOnLineCommentActionName => ResourceManager.GetString("ShouldMoveCaretToNextLineOnLineCommentActionName", null);
  }
}
