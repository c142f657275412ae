/*
 * Holds a shared text prefix announcing the initial state of a call tree, ending in the platform
 * newline.
 */
using System;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI
{
  public static class Const
  {
    public static readonly string NewCallTreeRootPrefix = $"This is the initial state of the call tree.{Environment.NewLine}";
  }
}
