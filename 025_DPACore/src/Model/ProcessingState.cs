namespace DPA.Core.Model
{
  /// <summary>
  /// Where a processing step is: starting, working through its input, done with what it has, or
  /// finished for good.
  /// </summary>
  public enum ProcessingState
  {
    Initializing,
    Processing,
    Ready,
    Finished
  }
}
