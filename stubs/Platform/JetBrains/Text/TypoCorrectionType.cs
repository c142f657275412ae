// Stand-in for the vendor platform's TypoCorrectionType: whether a filter forgives typos.

namespace JetBrains.Text
{
  public enum TypoCorrectionType
  {
    None,
    Default,
    NONE,
    COMBINED
  }
}
