// Stand-in for the vendor platform's CommentChangeSuggestionContext: an edit of code with the
// comments around it, each by the name the assistant's answer refers to.
using System.Collections.Generic;
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.CommentChange
{
  public class CommentChangeSuggestionContext
  {
    public CommentChangeSuggestionContext(string textOld, string textNew, string contextBefore, string contextAfter,
      IReadOnlyDictionary<string, DocumentRange> commentMap)
    {
      TextOld = textOld;
      TextNew = textNew;
      ContextBefore = contextBefore;
      ContextAfter = contextAfter;
      CommentMap = commentMap;
    }

    public string TextOld { get; }
    public string TextNew { get; }
    public string ContextBefore { get; }
    public string ContextAfter { get; }
    public IReadOnlyDictionary<string, DocumentRange> CommentMap { get; }
  }
}
