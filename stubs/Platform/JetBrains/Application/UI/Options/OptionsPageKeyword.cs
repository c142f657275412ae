// Stand-in for the vendor platform's OptionsPageKeyword: a word of an options page.
namespace JetBrains.Application.UI.Options
{
  public class OptionsPageKeyword
  {
    public OptionsPageKeyword(string word) => Word = word;

    public string Word { get; }
  }
}
