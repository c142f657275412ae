// Stand-in for the vendor platform's IUIApplication: the IDE's user interface.

namespace JetBrains.Application.UI.Components
{
  public interface IUIApplication : IUIApplicationSimple
  {
    /// <summary>Opens the link in the user's browser.</summary>
    void OpenUri(string uri);
  }
}
