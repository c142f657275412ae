namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  public partial class RiderUnitTestMessageObserver
  {
    /// <summary>
    /// Writes a line to the session's log file, unless the observer's lifetime has ended and the
    /// file is closed.
    /// </summary>
    private void Log(string line)
    {
      lock (myWriterSync)
      {
        if (!myLifetime.IsAlive)
          return;
        myWriter.WriteLine(line);
        myWriter.Flush();
      }
    }
  }
}
