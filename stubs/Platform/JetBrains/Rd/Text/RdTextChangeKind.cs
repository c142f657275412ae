// Stand-in for the vendor platform's RdTextChangeKind: whether a text change inserts, removes or
// replaces text, or sets the whole text anew.
namespace JetBrains.Rd.Text
{
  public enum RdTextChangeKind
  {
    Insert,
    Remove,
    Replace,
    Reset
  }
}
