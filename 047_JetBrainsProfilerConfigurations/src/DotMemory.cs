/*
 * Declares two boolean values stored on TimelineInfo whose enabled state follows
 * TimelineInfo.ProfileNative, plus a start-mode leaf. Every property builds a new dictionary each
 * time it is read.
 */
using System;
using System.Collections.Generic;
using JetBrains.Profiler.Windows.Options;
using JetBrains.Profiler.Configurations.Windows.Start;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Rider.Impl;

namespace JetBrains.Profiler.Configurations
{
  /// <summary>
  /// Writes the same TimelineInfo.LoadPdb member as LoadPdb but, unlike it, is enabled only through
  /// TimelineInfo.ProfileNative.
  /// </summary>
  public class MonoLoadPdb : BooleanValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(TimelineInfo), nameof(TimelineInfo.LoadPdb)}}; }
    }

    public override Dictionary<Property, (Type info, string id)> PropertyBindings
    {
      get
      {
        return new Dictionary<Property, (Type info, string id)>
        {
          {Property.IsEnabled, (typeof(TimelineInfo), nameof(TimelineInfo.ProfileNative))}
        };
      }
    }
  }
  
  public class MonoEnableNativeAllocations : BooleanValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(TimelineInfo), nameof(TimelineInfo.EnableNativeAllocations)}}; }
    }

    public override Dictionary<Property, (Type info, string id)> PropertyBindings
    {
      get
      {
        return new Dictionary<Property, (Type info, string id)>
        {
          {Property.IsEnabled, (typeof(TimelineInfo), nameof(TimelineInfo.ProfileNative))}
        };
      }
    }
  }
  
  /// <summary>
  /// A leaf rather than a value node, so it has no BindTo; its one map points at
  /// CoreOptions.ControlKind, the same target as StartMode.UseApiBindTo.
  /// </summary>
  public class DotMemoryStartMode : LeafNode
  {
    public Dictionary<Type, string> UseApiBindTo
    {
      get { return new Dictionary<Type, string> {{typeof(CoreOptions), nameof(CoreOptions.ControlKind)}}; }
    }
  }

}
