// Stand-in for the vendor platform's SymbolUsageOccurrence: a usage of a code element, its file and
// the text of its line.
namespace JetBrains.MelbeTra.Feature.Services.ChatContexts.Usages
{
  public class SymbolUsageOccurrence
  {
    public SymbolUsageOccurrence(string absoluteFilePath, string line)
    {
      AbsoluteFilePath = absoluteFilePath;
      Line = line;
    }

    public string AbsoluteFilePath { get; }
    public string Line { get; }
  }
}
