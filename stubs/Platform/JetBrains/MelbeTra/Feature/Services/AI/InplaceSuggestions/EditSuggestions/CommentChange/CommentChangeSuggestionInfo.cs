// Stand-in for the vendor platform's CommentChangeSuggestionInfo: the user data of the highlighter
// that shows a change of a comment that the assistant suggests: the suggestion's id and the change.
using System;

namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.CommentChange
{
  public class CommentChangeSuggestionInfo
  {
    public CommentChangeSuggestionInfo(Guid id, CommentChangeInfo change)
    {
      Id = id;
      Change = change;
    }

    public Guid Id { get; }
    public CommentChangeInfo Change { get; }
  }
}
