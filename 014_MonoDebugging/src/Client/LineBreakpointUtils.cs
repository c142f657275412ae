/*
 * Extension helpers that look up additional data on a line breakpoint by type, either requiring it
 * or allowing it to be absent.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Client.Breakpoints;

namespace Mono.Debugging.Client
{
  public static class LineBreakpointUtils
  {
    public static T GetAdditionalData<T>(this LineBreakpoint line) where T : IBreakpointAdditionalData
    {
      // Unlike TryGetAdditionalData, a missing entry throws here.
      var data = line.TryGetAdditionalData<T>();
      if (data == null)
        throw new InvalidOperationException($"Couldn't find {typeof(T)} additional data");

      return data;
    }

    [CanBeNull]
    public static T TryGetAdditionalData<T>(this LineBreakpoint line) where T : IBreakpointAdditionalData
    {
      // Returns the first entry of type T in insertion order, including subtypes of T; later
      // matches are ignored.
      return line.AdditionalData.OfType<T>().FirstOrDefault();
    }

    public static bool IsInNativeFile(this LineBreakpoint line)
    {
      // True when any entry of that data type has been attached.
      return line.TryGetAdditionalData<BreakpointInNativeFileAdditionalData>() != null;
    }
  }
}
