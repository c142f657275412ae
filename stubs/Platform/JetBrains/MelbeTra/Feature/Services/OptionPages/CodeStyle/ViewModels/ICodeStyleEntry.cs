// Stand-in for the vendor platform's ICodeStyleEntry: an entry of a code style options page.
namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels
{
  public interface ICodeStyleEntry
  {
  }
}
