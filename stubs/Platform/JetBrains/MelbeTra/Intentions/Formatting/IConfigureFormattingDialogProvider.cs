// Stand-in for the vendor platform's IConfigureFormattingDialogProvider: the product's dialog that
// configures the formatting of a selection (the platform's formatting intentions ask it).
namespace JetBrains.MelbeTra.Intentions.Formatting
{
  public interface IConfigureFormattingDialogProvider
  {
  }
}
