using System.Collections.Generic;
using Mono.Debugger.Soft;

namespace Mono.Debugging.Soft.Utils
{
  /// <summary>Mirrors are equal when they mirror the same object (the same id in the same virtual machine), whichever mirror objects stand for it.</summary>
  public sealed class MirrorEqualityComparer<T> : IEqualityComparer<T> where T : Mirror
  {
    public static readonly MirrorEqualityComparer<T> Instance = new();

    public bool Equals(T x, T y) => ReferenceEquals(x, y) || x != null && y != null && x.VirtualMachine == y.VirtualMachine && x.Id == y.Id;

    public int GetHashCode(T obj) => obj.Id.GetHashCode();
  }
}
