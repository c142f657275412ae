namespace Mono.Debugging.Client
{
  /// <summary>The call of the current line that the user chose to step into ("smart step into").</summary>
  public sealed class SmartStepIntoInfo
  {
  }
}
