// Stand-in for the vendor platform's DialogResult: how the user closed a dialog.

namespace JetBrains.Util
{
  public enum DialogResult
  {
    None,
    OK,
    Cancel,
    // The names that the callers of another version of the platform use.
    NONE = None,
    CANCEL = Cancel
  }
}
