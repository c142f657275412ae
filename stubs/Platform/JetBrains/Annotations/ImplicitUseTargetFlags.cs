// Stand-in for the vendor platform's code annotation enum ImplicitUseTargetFlags.
using System;

namespace JetBrains.Annotations
{
  [Flags]
  public enum ImplicitUseTargetFlags
  {
    Default = Itself,
    Itself = 1,
    Members = 2,
    WithInheritors = 4,
    WithMembers = Itself | Members
  }
}
