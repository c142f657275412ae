// Stand-in for the vendor platform's HierarchyWindowRegistrar: shows a tree browser's window (a host of the
// IDE's windows: the window is not shown here).
using JetBrains.IDE.TreeBrowser;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.MelbeTra.Features.Inspections
{
  public class HierarchyWindowRegistrar
  {
    private static readonly ILogger ourLogger = Logger.GetLogger(typeof(HierarchyWindowRegistrar));

    public virtual void Show(TreeModelBrowserDescriptor browserDescriptor) => ourLogger.Info($"Show {browserDescriptor.GetType().Name}");
  }
}
