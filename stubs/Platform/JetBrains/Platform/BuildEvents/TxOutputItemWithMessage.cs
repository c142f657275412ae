// Stand-in for the vendor platform's TxOutputItemWithMessage: a line of text of a build's output as the build's log transport sends it.
namespace JetBrains.Platform.BuildEvents
{
  public sealed class TxOutputItemWithMessage : TxOutputItemBase
  {
    public TxOutputItemWithMessage(string message, TxOutputKind outKind, int? projectId) : base(outKind, projectId) { Message = message; }

    public string Message { get; }
  }
}
