// Stand-in for the vendor platform's IMemberSignatureChangeSuggestionProvider: asks the assistant for a
// new name and documentation of a member whose body the user changed.
using System.Threading.Tasks;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.MemberSignatureChange
{
  public interface IMemberSignatureChangeSuggestionProvider
  {
    Task<MemberRenameSuggestion> GetRenameSuggestionAsync(Lifetime lifetime, MemberRenameSuggestionContext context);
    Task<XmlDocUpdateSuggestion> GetXmlDocUpdateSuggestionAsync(Lifetime lifetime, MemberRenameSuggestionContext context);
  }
}
