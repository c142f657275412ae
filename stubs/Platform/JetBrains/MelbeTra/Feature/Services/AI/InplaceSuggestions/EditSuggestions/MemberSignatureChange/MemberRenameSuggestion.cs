// Stand-in for the vendor platform's MemberRenameSuggestion: the names the assistant suggests for a
// changed member.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.MemberSignatureChange
{
  public class MemberRenameSuggestion
  {
    public IList<string> NewNameSuggestions { get; set; }
  }
}
