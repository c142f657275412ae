// Stand-in for the vendor platform's CloseTextControlSaveOptions: whether closing an editor saves
// its document.
namespace JetBrains.TextControl
{
  public enum CloseTextControlSaveOptions
  {
    SaveIfDirty,
    NoSave
  }
}
