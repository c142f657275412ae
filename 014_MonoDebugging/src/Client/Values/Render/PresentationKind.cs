namespace Mono.Debugging.Client.Values.Render
{
  /// <summary>How the IDE shows the outcome of an evaluation.</summary>
  public enum PresentationKind
  {
    Success,
    FailedObject,
    InfoObject
  }
}
