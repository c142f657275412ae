// Stand-in for the vendor platform's TextDisplayStyle: how an occurrence's text is shown.
namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public enum TextDisplayStyle
  {
    IdentifierAndContext,
    ContainingType,
    ShortLineText
  }
}
