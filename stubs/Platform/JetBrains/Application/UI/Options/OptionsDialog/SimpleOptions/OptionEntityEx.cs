// Stand-in for the vendor platform's helpers of the options of simple options pages: the view model
// that draws an option (a custom option's automation, else the option itself).

namespace JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions
{
  public static class OptionEntityEx
  {
    public static object GetAutomation(this IOptionEntity entity) => entity is CustomOption custom ? custom.Automation : entity;
  }
}
