// Stand-in for the vendor platform's DummyCommonFileDialogs: the file dialogs of a shell with no
// UI, which the IDE's dialog host hides; nothing here creates it.
namespace JetBrains.Application.UI.Controls.FileSystem
{
  public class DummyCommonFileDialogs
  {
  }
}
