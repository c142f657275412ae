// Stand-in for the vendor platform's IUIApplicationSimple: the IDE's user interface, as the features that open windows see it.

namespace JetBrains.Application.UI.Components
{
  public interface IUIApplicationSimple
  {
  }
}
