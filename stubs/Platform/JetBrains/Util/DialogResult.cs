// Stand-in for the vendor platform's DialogResult: how the user closed a dialog.

namespace JetBrains.Util
{
  public enum DialogResult
  {
    None,
    OK,
    Cancel
  }
}
