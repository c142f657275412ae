using System;
using JetBrains.Serialization;
using JetBrains.Util.PersistentMap;

namespace DPA.Core.Model
{
  /// <summary>
  /// The hash an issue is matched by: its type, allocated type name and stack trace, in 4 bytes.
  /// </summary>
  public readonly struct IssueMatcherHash : IEquatable<IssueMatcherHash>
  {
    public readonly int Value;

    public IssueMatcherHash(int value) => Value = value;

    public bool Equals(IssueMatcherHash other) => Value == other.Value;
    public override bool Equals(object obj) => obj is IssueMatcherHash other && Equals(other);
    public override int GetHashCode() => Value;
    public override string ToString() => Value.ToString();
  }
}
