using System;
using System.Runtime.CompilerServices;

internal static class WaitingProgram
{
  public static void Main() => WaitForTheStackDump();

  // Says it is ready, then waits here until standard input closes.
  [MethodImpl(MethodImplOptions.NoInlining)]
  private static void WaitForTheStackDump()
  {
    Console.WriteLine("ready");
    Console.In.ReadToEnd();
  }
}
