// Stand-in for the vendor platform's CommentChangeSuggestion: the assistant's changes of the
// comments of an edit (null where its answer did not parse), with the comments they refer to.
using System.Collections.Generic;
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.CommentChange
{
  public class CommentChangeSuggestion
  {
    public CommentChangeSuggestion(List<CommentChangeInfo> changes, IReadOnlyDictionary<string, DocumentRange> commentMap)
    {
      Changes = changes;
      CommentMap = commentMap;
    }

    public List<CommentChangeInfo> Changes { get; }
    public IReadOnlyDictionary<string, DocumentRange> CommentMap { get; }
  }
}
