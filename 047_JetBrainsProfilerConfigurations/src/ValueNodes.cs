/*
 * Declares the concrete option nodes. Each value node names, per info type, the member its value
 * is written to, and some also bind IsEnabled to another TimelineInfo flag, forming chains such as
 * EnableNativeAllocations enabling SamplingAllocationsInFlag, which enables
 * SamplingAllocationsInValue. Every getter returns a newly built dictionary or list.
 */
using System;
using System.Collections.Generic;
using JetBrains.Profiler.Configurations.Unix;
using JetBrains.Profiler.Configurations.Windows.Advanced;
using JetBrains.Profiler.Configurations.Windows.Info;
using JetBrains.Profiler.Windows.Options;
using JetBrains.Profiler.Configurations.Windows.Start;
using JetBrains.Profiler.Windows.Argument;
using JetBrains.Profiler.Windows.Info;
using JetBrains.Rider.Impl;
using JetBrains.Rider.Model;

namespace JetBrains.Profiler.Configurations
{
  /// <summary>
  /// Bound on both PerformanceInfo and TimelineInfo, so the one value is written under the same
  /// member name on either info type.
  /// </summary>
  public class EnableTpl : BooleanValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get {return new Dictionary<Type, string>()
      {
        {typeof(PerformanceInfo), nameof(PerformanceInfo.EnableTpl)}, 
        {typeof(TimelineInfo), nameof(TimelineInfo.EnableTpl)}}; }}
  }

  public class ProfileChildProcesses : BooleanValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get
      {
        return new Dictionary<Type, string>() {{
          typeof(StandaloneArgument), nameof(StandaloneArgument.ProfileChildProcesses)
        }};
      }
    }
  }
  
  /// <summary>
  /// Binds exactly like ProfileChildProcesses; as a separate type it lets FirstNodeOfType, which
  /// compares exact types, find one without the other.
  /// </summary>
  public class ProfileChildProcessesWithDiagnosticPorts : BooleanValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get
      {
        return new Dictionary<Type, string>() {{
          typeof(StandaloneArgument), nameof(StandaloneArgument.ProfileChildProcesses)
        }};
      }
    }
  }

  /// <summary>
  /// A leaf, not a value node: instead of BindTo it exposes two maps, one for the API control kind
  /// and one for starting immediately on either info type.
  /// </summary>
  public class StartMode : LeafNode
  {
    public Dictionary<Type, string> UseApiBindTo
    {
      get { return new Dictionary<Type, string> {{typeof(CoreOptions), nameof(CoreOptions.ControlKind)}}; }
    }

    public Dictionary<Type, string> StartImmediatelyBindTo
    {
      get
      {
        return new Dictionary<Type, string>
        {
          {typeof(PerformanceInfo), nameof(PerformanceInfo.StartImmediately)},
          {typeof(TimelineInfo), nameof(TimelineInfo.StartImmediately)}
        };
      }
    }
  }
  
  /// <summary>
  /// Offers eight rates in ascending order, stored in TimelineInfo.SamplesPerSec.
  /// </summary>
  public class SamplingRate : EnumValueNode<SamplingRates>
  {
    protected override IEnumerable<SamplingRates> Values
    {
      get
      {
        return new List<SamplingRates>() {SamplingRates._1000, SamplingRates._2000, SamplingRates._3000, SamplingRates._4000, SamplingRates._5000, SamplingRates._6000, SamplingRates._7000, SamplingRates._8000};
      }
    }

    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(TimelineInfo), nameof(TimelineInfo.SamplesPerSec)}}; }
    }
  }
  
  /// <summary>
  /// Binds only TimelineInfo, whereas StartMode.StartImmediatelyBindTo covers PerformanceInfo too.
  /// </summary>
  public class StartImmediately : BooleanValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(TimelineInfo), nameof(TimelineInfo.StartImmediately)}}; }
    }
  }
  
  /// <summary>
  /// This and PrecisionMode write PerformanceInfo and have no enabling condition.
  /// </summary>
  public class EnableJitInlining : BooleanValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(PerformanceInfo), nameof(PerformanceInfo.EnableJitInlining)}}; }
    }
  }
  
  public class PrecisionMode : BooleanValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(PerformanceInfo), nameof(PerformanceInfo.PrecisionMode)}}; }
    }
  }

  public class EnableNativeAllocations : BooleanValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(TimelineInfo), nameof(TimelineInfo.EnableNativeAllocations)}}; }
    }
  }
  
  /// <summary>
  /// Groups a flag and an integer; each read builds a new instance, so changes made to a returned
  /// node are not seen on the next read, and Step is 10 only because Value's getter sets it every
  /// time.
  /// </summary>
  public class SamplingAllocationsIn : LeafNode
  {
    public SamplingAllocationsInFlag Flag
    {
      get { return new SamplingAllocationsInFlag(); }
    }
    
    public SamplingAllocationsInValue Value
    {
      get { return new SamplingAllocationsInValue() {Step = 10}; }
    }
  }
  
  /// <summary>
  /// Enabled only while TimelineInfo.EnableSampleNativeAllocations is on, the last link of the
  /// native allocation chain.
  /// </summary>
  public class SamplingAllocationsInValue : IntegerValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(TimelineInfo), nameof(TimelineInfo.SampleNativeAllocationsInKb)}}; }
    }
    public override Dictionary<Property, (Type info, string id)> PropertyBindings
    {
      get
      {
        return new Dictionary<Property, (Type info, string id)>
        {
          {Property.IsEnabled, (typeof(TimelineInfo), nameof(TimelineInfo.EnableSampleNativeAllocations))}
        };
      }
    }
  }
  
  /// <summary>
  /// Enabled by TimelineInfo.EnableNativeAllocations, and in turn enables
  /// SamplingAllocationsInValue.
  /// </summary>
  public class SamplingAllocationsInFlag : BooleanValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(TimelineInfo), nameof(TimelineInfo.EnableSampleNativeAllocations)}}; }
    }
    
    public override Dictionary<Property, (Type info, string id)> PropertyBindings
    {
      get
      {
        return new Dictionary<Property, (Type info, string id)>
        {
          {Property.IsEnabled, (typeof(TimelineInfo), nameof(TimelineInfo.EnableNativeAllocations))}
        };
      }
    }
  }
  
  /// <summary>
  /// Also depends on EnableNativeAllocations, but no node depends on it.
  /// </summary>
  public class CollectUnreleasedAllocation : BooleanValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(TimelineInfo), nameof(TimelineInfo.CollectUnreleasedNativeAllocations)}}; }
    }
    
    public override Dictionary<Property, (Type info, string id)> PropertyBindings
    {
      get
      {
        return new Dictionary<Property, (Type info, string id)>
        {
          {Property.IsEnabled, (typeof(TimelineInfo), nameof(TimelineInfo.EnableNativeAllocations))}
        };
      }
    }
  }
  
  public class EnableDebugOutput : BooleanValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(TimelineInfo), nameof(TimelineInfo.EnableDebugOutput)}}; }
    }
  }
  
  /// <summary>
  /// Has no enabling condition itself, but enables MonoLoadPdb and MonoEnableNativeAllocations.
  /// </summary>
  public class ProfileNative : BooleanValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(TimelineInfo), nameof(TimelineInfo.ProfileNative)}}; }
    }

  }
  
  /// <summary>
  /// Has no PropertyBindings, unlike MonoLoadPdb, which writes the same member.
  /// </summary>
  public class LoadPdb : BooleanValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(TimelineInfo), nameof(TimelineInfo.LoadPdb)}}; }
    }
  }

  /// <summary>
  /// Enabled through TimelineInfo.LoadPdb, the member LoadPdb and MonoLoadPdb write.
  /// </summary>
  public class AllowLoadPdbInBackground : BooleanValueNode
  {
    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(TimelineInfo), nameof(TimelineInfo.AllowBackgroundLoadPdb)}}; }
    }

    public override Dictionary<Property, (Type info, string id)> PropertyBindings
    {
      get
      {
        return new Dictionary<Property, (Type info, string id)>
        {
          {Property.IsEnabled, (typeof(TimelineInfo), nameof(TimelineInfo.LoadPdb))}
        };
      }
    }
  }
  
  /// <summary>
  /// Three meter-kind nodes share PerformanceInfo.MeterKind and differ only in the choices offered:
  /// four here, two on Unix, three for tracing, which leaves out CpuTimeWithSleeping; the base
  /// nodes pick one through TMeterKind.
  /// </summary>
  public class SamplingMeterKinds : EnumValueNode<MeterKind>
  {
    protected override IEnumerable<MeterKind> Values { get {
      return new List<MeterKind>() {
        MeterKind.Ticks,
        MeterKind.CpuTimeWithSleeping,
        MeterKind.CallstackDepth,
        MeterKind.UserDefined}; }}

    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(PerformanceInfo), nameof(PerformanceInfo.MeterKind)}}; }
    }
  }

  /// <summary>
  /// Lists CallstackDepth before CpuTimeWithSleeping, the reverse of SamplingMeterKinds' order.
  /// </summary>
  public class SamplingMeterKindsUnix : EnumValueNode<MeterKind>
  {
    protected override IEnumerable<MeterKind> Values { get {
      return new List<MeterKind>() {
        MeterKind.CallstackDepth,
        MeterKind.CpuTimeWithSleeping}; }}

    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(PerformanceInfo), nameof(PerformanceInfo.MeterKind)}}; }
    }
  }

  public class TracingMeterKinds : EnumValueNode<MeterKind>
  {
    protected override IEnumerable<MeterKind> Values { get {
      return new List<MeterKind>() {
        MeterKind.Ticks,
        MeterKind.CallstackDepth,
        MeterKind.UserDefined}; }}

    public override Dictionary<Type, string> BindTo
    {
      get { return new Dictionary<Type, string> {{typeof(PerformanceInfo), nameof(PerformanceInfo.MeterKind)}}; }
    }
  }

  /// <summary>
  /// This and AdvancedHeader carry no bindings and no children; AdvancedHeader sits third in each
  /// base node's child list.
  /// </summary>
  public class EmptyNode : LeafNode
  {
  }
  
  public class AdvancedHeader : LeafNode
  {
  }
}
