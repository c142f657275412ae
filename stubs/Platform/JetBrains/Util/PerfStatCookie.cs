// Stand-in for the vendor platform's PerfStatCookie: times an operation and counts the items it
// processed, until disposed.
using System;
using System.Diagnostics;

namespace JetBrains.Util
{
  public class PerfStatCookie : IDisposable
  {
    private readonly Stopwatch myStopwatch = Stopwatch.StartNew();

    public PerfStatCookie(string label) => Label = label;

    /// <summary>Times the scope that ends when the cookie is disposed.</summary>
    public static PerfStatCookie MeasureScope(string label) => new(label);

    public string Label { get; }

    public long ItemsProcessed { get; set; }

    public long ElapsedMilliseconds => myStopwatch.ElapsedMilliseconds;

    public void Dispose() => myStopwatch.Stop();
  }
}
