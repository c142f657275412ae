// Stand-in for the vendor platform's IOptionsDialogViewOwner: opens the IDE's options dialog at a page.

namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public interface IOptionsDialogViewOwner
  {
    void Show(WindowModality modality, string pageId);

    /// <summary>Opens the dialog at the parameters' page.</summary>
    void Show(OptionsDialogParameters parameters) => Show(WindowModality.None, parameters.Page);
  }
}
