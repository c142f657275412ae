using System.Collections.Generic;

namespace JetBrains.Profiler.Configurations
{
  /// <summary>
  /// Represents <see cref="System.Enum"/>-based value of <see cref="IValue"/>.
  /// </summary>
  public interface IEnumValue : IValue
  {
    /// <summary>
    /// Gets the enum values.
    /// </summary>
    IEnumerable<object> Values { get; }
  }
}
