// Stand-in for the vendor platform's options dialog; only the context it gives its pages is used.
// It stands in the namespace of the backend's options pages, which the pages that name it import,
// so that the protocol's options dialog, beside the options dialog's namespace, stays the only one
// there.
namespace JetBrains.IDE.UI.Options
{
  public class OptionsDialog
  {
    /// <summary>What an options page is given by the dialog that shows it, as some pages name it.</summary>
    public class OptionsPageContext : JetBrains.Application.UI.Options.OptionsDialog.OptionsPageContext
    {
    }
  }
}
