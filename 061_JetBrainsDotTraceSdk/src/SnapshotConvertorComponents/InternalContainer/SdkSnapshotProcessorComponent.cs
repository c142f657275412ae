/*
 * Provides a snapshot processor for the internal SDK zone. It reuses the base processor but lets
 * the processing pipe activate despite conversion warnings, unless the container options treat
 * such warnings as errors.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;
using JetBrains.Profiler.Data.Container.Pipeline;
using JetBrains.DotTrace.DataStructures;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.DotTrace.Features.ConverterComponents;
using JetBrains.DotTrace.Features.ConverterComponents.Local;
using JetBrains.DotTrace.Sdk;
using JetBrains.DotTrace.Sdk.SnapshotConvertorComponents.InternalContainer;

namespace JetBrains.DotTrace.Sdk.SnapshotConvertorComponents.InternalContainer
{
  [ZoneMarker]
  public class ZoneMarker : IRequire<IDotTraceSdkInternalZone>
  {
  }

  [SnapshotConvertorComponent]
  public class SdkSnapshotProcessorComponent : SnapshotProcessorComponent
  {
    public SdkSnapshotProcessorComponent(Lifetime lifetime, ISnapshotProcessorPipelineBuilder snapshotProcessorPipelineBuilder, DotTraceSdkContainerOptions options) : base(lifetime, snapshotProcessorPipelineBuilder)
    {
      // Example: TreatSnapshotConvertingWarningsAsErrors set to true gives ActivateDespiteWarnings
      // false, so the pipe does not activate when warnings occur.
      ProcessingPipe.ActivateDespiteWarnings.Value = !options.TreatSnapshotConvertingWarningsAsErrors;
    }
  }
}
