// Stand-in for the vendor platform's CustomHighlightingKind: how a highlighted usage is used.

namespace JetBrains.MelbeTra.Feature.Services.Navigation.CustomHighlighting
{
  public enum CustomHighlightingKind
  {
    Default,
    WriteAccess,
    ReadAccess,
    Probable,
    Definition
  }
}
