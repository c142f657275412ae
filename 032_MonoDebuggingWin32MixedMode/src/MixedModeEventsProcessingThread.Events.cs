namespace Mono.Debugging.Win32.MixedMode
{
  public partial class MixedModeEventsProcessingThread
  {
    /// <summary>An event the processing thread takes in turn: a Windows debug event, a stop for the native debugger, its continue, the end.</summary>
    private interface IEvent
    {
    }
  }
}
