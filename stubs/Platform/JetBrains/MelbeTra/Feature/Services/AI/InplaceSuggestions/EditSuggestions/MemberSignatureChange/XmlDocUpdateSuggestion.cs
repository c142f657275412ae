// Stand-in for the vendor platform's XmlDocUpdateSuggestion: the documentation the assistant suggests
// for a changed member (none where it suggests none), as its JSON answer gives it.
namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.MemberSignatureChange
{
  public class XmlDocUpdateSuggestion
  {
    public string Documentation { get; set; }
  }
}
