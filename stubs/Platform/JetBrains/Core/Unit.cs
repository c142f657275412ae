// Stand-in for the vendor platform's Unit: the single value of a type that carries no data.
using System;

namespace JetBrains.Core
{
  public readonly struct Unit : IEquatable<Unit>
  {
    public static readonly Unit Instance = default;

    public bool Equals(Unit other) => true;
    public override bool Equals(object obj) => obj is Unit;
    public override int GetHashCode() => 0;
    public override string ToString() => "<unit>";
    public static bool operator ==(Unit a, Unit b) => true;
    public static bool operator !=(Unit a, Unit b) => false;
  }
}
