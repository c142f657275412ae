// Stand-in for the vendor platform's OutputKind: the kind of a line of a build's output.
namespace JetBrains.Platform.BuildEvents
{
  public enum OutputKind
  {
    Information,
    Warning,
    Error,
    MessageHighImportance,
    MessageLowImportance,
    MessageNormalImportance,
    ErrorListErrorOnly,
    ErrorListWarningOnly
  }
}
