// Stand-in for the profiling engine's builder of snapshot containers. The engine's readers of
// snapshot formats are not here, so no file is recognised: opening any snapshot reports that its
// format is not supported.
using System;
using JetBrains.Application;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Components;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.DataStructures.Zones;
using JetBrains.DotTrace.Features.Processing.Timeline.V2;
using JetBrains.DotTrace.Features.Remoting.Interfaces;
using JetBrains.Lifetimes;

namespace JetBrains.DotTrace.Features
{
  [ShellComponent]
  [ZoneMarker(typeof(IDotTraceZone))]
  public sealed class SnapshotComponentContainerBuilder : ISnapshotComponentContainerBuilder
  {
    public ISnapshotFormatReader FindBuilderForSnapshotFile(FilePathWithHandle snapshotFile) => null;

    public IDataProvider<SnapshotContainerBuildResult> BuildSnapshotComponentContainer(Lifetime profileLifetime, FilePathWithHandle profilePath,
      SnapshotConversionFlags? conversionFlags, SnapshotOpeningScenario scope, ISnapshotFormatReader builder,
      IComponentContainer parentContainer, int priority, Type[] additionalZones) =>
      new SnapshotContainerBuildResult($"no reader of the snapshot format {builder?.FormatName}").AsDataProvider();
  }
}
