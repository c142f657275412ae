using System.Collections.Generic;
using System.Linq;
using DPA.Core.Model;
using DPA.Core.Util;

namespace DPA.Core.Processing.Impl.SuspicionMatcherService
{
  /// <summary>
  /// Two stack traces are the same place in the code when their frames, in order, are in the same
  /// methods at the same IL offsets; a frame that could not be resolved only matches another such.
  /// </summary>
  public sealed class StackTraceComparer : IEqualityComparer<StackTrace>
  {
    public bool Equals(StackTrace x, StackTrace y)
    {
      if (ReferenceEquals(x, y)) return true;
      if (x == null || y == null || x.StackFrames.Length != y.StackFrames.Length) return false;
      return x.StackFrames.Zip(y.StackFrames, FramesEqual).All(equal => equal);
    }

    public int GetHashCode(StackTrace obj) => GetMatcherHash(obj);

    /// <summary>The hash of the frames' methods, which stays the same from session to session.</summary>
    public static int GetMatcherHash(StackTrace stackTrace)
    {
      var hash = stackTrace.StackFrames.Length;
      foreach (var frame in stackTrace.StackFrames)
        hash = HashEx.AddHash(hash, frame?.Method == null ? 0 : HashEx.ComputeStringHash(frame.Method.ToString()));
      return hash;
    }

    private static bool FramesEqual(StackFrame x, StackFrame y)
    {
      if (x?.Method == null || y?.Method == null) return x?.Method == null && y?.Method == null;
      return x.IlOffset == y.IlOffset && x.Method.ToString() == y.Method.ToString();
    }
  }
}
