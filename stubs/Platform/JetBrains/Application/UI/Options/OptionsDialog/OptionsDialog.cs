// Stand-in for the vendor platform's options dialog; only the context it gives its pages is used.
namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public class OptionsDialog
  {
    /// <summary>What an options page is given by the dialog that shows it, as some pages name it.</summary>
    public class OptionsPageContext : JetBrains.Application.UI.Options.OptionsDialog.OptionsPageContext
    {
    }
  }
}
