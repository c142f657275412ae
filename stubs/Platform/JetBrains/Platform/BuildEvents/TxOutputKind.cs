// Stand-in for the vendor platform's TxOutputKind: the kind of a line of a build's output as the build's log transport sends it.
namespace JetBrains.Platform.BuildEvents
{
  public enum TxOutputKind
  {
    Info,
    Warning,
    Error,
    MessageHighImportance,
    MessageLowImportance,
    MessageNormalImportance,
    ErrorListErrorOnly,
    ErrorListWarningOnly
  }
}
