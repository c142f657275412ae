// Stand-in for the vendor platform's DialogBoxCommandId: the button that closed a dialog box, with
// the values that Windows gives them.
namespace JetBrains.Common.Util.ViewModel.ModalWindows
{
  public enum DialogBoxCommandId
  {
    Ok = 1,
    Cancel = 2,
    Yes = 6,
    No = 7
  }
}
