// Stand-in for the vendor platform's matcher aspect of a completion item: the text that typing matches.
namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.AspectLookupItems.BaseInfrastructure
{
  public interface ILookupItemMatcher
  {
    string TextToMatch { get; }
  }
}
