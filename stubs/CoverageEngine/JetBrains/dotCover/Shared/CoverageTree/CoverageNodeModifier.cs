// Stand-in for the coverage core's modifiers of a node of a coverage tree (access and static); a
// node carries any combination of them.
using System;

namespace JetBrains.dotCover.Shared.CoverageTree
{
  [Flags]
  public enum CoverageNodeModifier
  {
    None = 0,
    Private = 1,
    Protected = 2,
    Internal = 4,
    ProtectedInternal = Protected | Internal,
    Static = 8
  }
}
