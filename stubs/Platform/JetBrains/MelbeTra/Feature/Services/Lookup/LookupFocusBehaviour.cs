// Stand-in for the vendor platform's LookupFocusBehaviour: how a lookup takes the focus: at once, or only when typed into.

namespace JetBrains.MelbeTra.Feature.Services.Lookup
{
  public enum LookupFocusBehaviour
  {
    Hard,
    Soft,
    Normal
  }
}
