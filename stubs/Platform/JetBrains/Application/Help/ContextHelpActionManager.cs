// Stand-in for the vendor platform's ContextHelpActionManager: shows the help of the element in a
// data context. The help topics of code elements are the IDE's; the stand-in knows none, so it
// claims no context and shows nothing.
using JetBrains.Application.DataContext;

namespace JetBrains.Application.Help
{
  [ShellComponent]
  public class ContextHelpActionManager
  {
    public bool IsAvailable(IDataContext context) => false;

    /// <summary>Whether help was shown for the context.</summary>
    public bool Show(IDataContext context) => false;
  }
}
