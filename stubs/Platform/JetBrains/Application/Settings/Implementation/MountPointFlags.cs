// Stand-in for the vendor platform's MountPointFlags: what a settings layer is for.
using System;

namespace JetBrains.Application.Settings.Implementation
{
  [Flags]
  public enum MountPointFlags
  {
    None = 0,
    Predefined = 1,
    Writable = 2
  }
}
