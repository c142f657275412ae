// Stand-in for the vendor platform's OutputItemWithMessage: a line of text of a build's output.
namespace JetBrains.Platform.BuildEvents
{
  public sealed class OutputItemWithMessage : OutputItemBase
  {
    public OutputItemWithMessage(string message, OutputKind outKind, int? projectId) : base(outKind, projectId) { Message = message; }

    public string Message { get; }
  }
}
