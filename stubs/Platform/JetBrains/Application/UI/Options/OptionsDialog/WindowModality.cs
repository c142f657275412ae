// Stand-in for the vendor platform's WindowModality: what a window blocks while it is open.

namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public enum WindowModality
  {
    None,
    Owner,
    Global,
    NonModal,
    Application
  }
}
