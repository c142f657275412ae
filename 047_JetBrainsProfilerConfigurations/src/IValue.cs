using System;
using System.Collections.Generic;

namespace JetBrains.Profiler.Configurations
{
  /// <summary>
  /// Represents a settings value.
  /// </summary>
  public interface IValue
  {
    /// <summary>
    /// Additional binding information.
    /// </summary>
    Dictionary<Type, string> BindTo { get; }
  }
}
