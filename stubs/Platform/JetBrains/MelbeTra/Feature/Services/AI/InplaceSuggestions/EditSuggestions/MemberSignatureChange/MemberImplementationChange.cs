// Stand-in for the vendor platform's edit of a member's body: its text before and after, with the code
// around it.
namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.MemberSignatureChange
{
  public class MemberImplementationChange
  {
    public MemberImplementationChange(string textOld, string textNew, string contextBefore, string contextAfter)
    {
      TextOld = textOld;
      TextNew = textNew;
      ContextBefore = contextBefore;
      ContextAfter = contextAfter;
    }

    public string TextOld { get; }
    public string TextNew { get; }
    public string ContextBefore { get; }
    public string ContextAfter { get; }
  }
}
