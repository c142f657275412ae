/*
 * Exposes the editor-feature resource texts as static properties on the shared Strings class. Each
 * getter looks up its key in the class's ResourceManager every time it is read, and nothing is
 * cached. The null culture argument makes the lookup use the current UI culture. A key missing
 * from the resources yields null, not an exception.
 */
namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the files of the editor features read and that no other piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    /// <summary>
    /// The property name and its resource key are identical, so renaming one without the other
    /// breaks the lookup.
    /// </summary>
    public static string InlineDocHighlightingGroup_Text => ResourceManager.GetString("InlineDocHighlightingGroup_Text", null);
    public static string InjectionMarksHighlightingGroup_Text => ResourceManager.GetString("InjectionMarksHighlightingGroup_Text", null);
    public static string CodeBlockTag_Highlighter_Display_Name => ResourceManager.GetString("CodeBlockTag_Highlighter_Display_Name", null);
    public static string CodeBlock_Highlighter_Display_Name => ResourceManager.GetString("CodeBlock_Highlighter_Display_Name", null);
    public static string InactivePreprocessorBranch_ToolTip => ResourceManager.GetString("InactivePreprocessorBranch_ToolTip", null);
    public static string Keyword_Highlighter_Display_Name => ResourceManager.GetString("Keyword_Highlighter_Display_Name", null);
    public static string TagHelperAttribute_Highlighter_Display_Name => ResourceManager.GetString("TagHelperAttribute_Highlighter_Display_Name", null);
    public static string TagHelperElement_Highlighter_Display_Name => ResourceManager.GetString("TagHelperElement_Highlighter_Display_Name", null);
    public static string CommentSettingsKeyName => ResourceManager.GetString("CommentSettingsKeyName", null);
    public static string ShouldMoveCaretToNextLineOnLineCommentActionName => ResourceManager.GetString("ShouldMoveCaretToNextLineOnLineCommentActionName", null);
    public static string ContextActions_Text => ResourceManager.GetString("ContextActions_Text", null);
    /// <summary>
    /// These five texts label the severity choices for editor inspections, from not shown up to
    /// error.
    /// </summary>
    public static string DoNotShow_EnumText => ResourceManager.GetString("DoNotShow_EnumText", null);
    public static string Hint_EnumText => ResourceManager.GetString("Hint_EnumText", null);
    public static string Suggestion_EnumText => ResourceManager.GetString("Suggestion_EnumText", null);
    public static string Warning_EnumText => ResourceManager.GetString("Warning_EnumText", null);
    public static string Error_EnumText => ResourceManager.GetString("Error_EnumText", null);
    /// <summary>
    /// Text for the case where code cleanup is asked to run with a profile it cannot find.
    /// </summary>
    public static string RiderCodeCleanupService_RunCodeCleanup_Cannot_find_profile => ResourceManager.GetString("RiderCodeCleanupService_RunCodeCleanup_Cannot_find_profile", null);
  }
}
