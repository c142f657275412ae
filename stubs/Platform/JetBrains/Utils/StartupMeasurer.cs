// Stand-in for the vendor platform's StartupMeasurer: records the process's start-up until it is
// stopped. TryStopRecording answers -1 when it was stopped already, 0 when it stops now.
namespace JetBrains.Utils
{
  public static class StartupMeasurer
  {
    private static int ourRecording = 1;

    public static int TryStopRecording() => System.Threading.Interlocked.Exchange(ref ourRecording, 0) == 0 ? -1 : 0;
  }
}
