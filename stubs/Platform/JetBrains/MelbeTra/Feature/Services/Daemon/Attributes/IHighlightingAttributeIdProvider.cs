// Stand-in for the vendor platform's IHighlightingAttributeIdProvider: the text attributes that a
// language draws a declared element's name in (a language service).
namespace JetBrains.MelbeTra.Feature.Services.Daemon.Attributes
{
  public interface IHighlightingAttributeIdProvider
  {
    string GetHighlightingAttributeId(JetBrains.MelbeTra.Psi.IDeclaredElement element, bool isReference);
  }
}
