// Stand-in for the vendor platform's UiSmoothnessToolkit: knows the UI thread that the main
// dispatcher runs on.
using System.Threading;

namespace JetBrains.Util.Concurrency
{
  public static class UiSmoothnessToolkit
  {
    public static Thread UiThread { get; set; }
  }
}
