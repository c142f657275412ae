// Stand-in for the vendor platform's ISymbolUsageOccurrenceWithCustomPresentation: a usage that
// writes itself for the AI assistant.
namespace JetBrains.MelbeTra.Feature.Services.ChatContexts.Usages
{
  public interface ISymbolUsageOccurrenceWithCustomPresentation
  {
    string PresentToModel();
  }
}
