// Stand-in for the vendor platform's Unit: the single value of a type that carries no data (a
// class, so that it satisfies reference-type constraints).
using System;

namespace JetBrains.Core
{
  public sealed class Unit : IEquatable<Unit>
  {
    public static readonly Unit Instance = new Unit();

    /// <summary>Any instance is the same value as Instance.</summary>
    public Unit() { }

    public bool Equals(Unit other) => other is not null;
    public override bool Equals(object obj) => obj is Unit;
    public override int GetHashCode() => 0;
    public override string ToString() => "<unit>";
  }
}
