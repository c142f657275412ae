// Stand-in for the vendor platform's CommentChangeInfo: one change of a comment as the assistant's
// answer (a JSON list) gives it: the comment's name and its new text.
namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.CommentChange
{
  public class CommentChangeInfo
  {
    public string Id { get; set; }
    public string NewText { get; set; }
  }
}
