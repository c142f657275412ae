// Stand-in for the vendor platform's IOptionEntity: an option of a simple options page.
namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions
{
  public interface IOptionEntity
  {
  }
}
