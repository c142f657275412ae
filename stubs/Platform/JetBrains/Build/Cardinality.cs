// Stand-in for the vendor build system's Cardinality: how many artifacts of a type the build may
// have.

namespace JetBrains.Build
{
  public enum Cardinality
  {
    ExactlyOne,
    FewOrOne,
    Many
  }
}
