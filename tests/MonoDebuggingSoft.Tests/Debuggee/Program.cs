using System.Diagnostics;
using System.Threading;

namespace SoftDebuggee
{
  public static class Program
  {
    public static int Main()
    {
      var worker = new Thread(() => Debugger.Log(2, "worker", "hello from the worker")) { Name = "worker" };
      worker.Start();
      worker.Join();
      return 3;
    }
  }
}
