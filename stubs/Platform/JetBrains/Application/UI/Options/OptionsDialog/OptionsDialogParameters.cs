// Stand-in for the vendor platform's OptionsDialogParameters: what the options dialog opens at.
namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public class OptionsDialogParameters
  {
    /// <summary>The id of the page to open.</summary>
    public string Page { get; set; }
  }
}
