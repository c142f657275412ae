// Stand-in for the vendor platform's OptionsUtils: opens a page of the IDE's options dialog. The dialog is
// the IDE's and is not here, so the stand-in is no component: a solution finds none and opens no page.
namespace JetBrains.Application
{
  public class OptionsUtils
  {
    public void OpenPage(string pageId)
    {
    }
  }
}
