// Stand-in for the vendor platform's OptionsPageContext: what an options page is given by the dialog
// that shows it. A plain host.
namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public class OptionsPageContext
  {
    /// <summary>Whether the pages are shown by this product's IDE.</summary>
    public virtual bool IsRider => false;
  }
}
