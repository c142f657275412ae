/*
 * Test debuggee: a named worker thread writes one debugger log message, then Main returns the sum
 * of 1 and 2, so the process exits with code 3.
 */
using System;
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
      var numbers = new[] { 1, 2 };
      var total = Sum(numbers);
      return total;
    }

    private static int Sum(int[] numbers)
    {
      var sum = 0;
      foreach (var number in numbers)
        sum += number;
      return sum;
    }
  }
}
