/*
 * Defines the selectable sampling intervals, from 1000 to 8000.
 */
namespace JetBrains.Profiler.Configurations
{
  /// <summary>
  /// Controls sampling interval.
  /// </summary>
  public enum SamplingRates
  {
    /// <summary>
    /// Each member's underlying value equals the number in its name, rising by 1000.
    /// </summary>
    _1000 = 1000,
    _2000 = 2000,
    _3000 = 3000,
    _4000 = 4000,
    _5000 = 5000,
    _6000 = 6000,
    _7000 = 7000,
    _8000 = 8000
  }
}
