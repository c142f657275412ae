// Stand-in for the profiling engine's ISnapshotComponentContainerBuilder: finds the reader of a
// snapshot file's format and builds the component container that serves the open snapshot.
using System;
using JetBrains.Application.Components;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.DataStructures.Other;
using JetBrains.DotTrace.Features.Processing.Timeline.V2;
using JetBrains.DotTrace.Features.Remoting.Interfaces;
using JetBrains.Lifetimes;

namespace JetBrains.DotTrace.Features
{
  public interface ISnapshotComponentContainerBuilder
  {
    /// <summary>The reader of the file's snapshot format, or null where no reader knows it.</summary>
    ISnapshotFormatReader FindBuilderForSnapshotFile(FilePathWithHandle snapshotFile);

    IDataProvider<SnapshotContainerBuildResult> BuildSnapshotComponentContainer(Lifetime profileLifetime, FilePathWithHandle profilePath,
      SnapshotConversionFlags? conversionFlags, SnapshotOpeningScenario scope, ISnapshotFormatReader builder,
      IComponentContainer parentContainer, int priority, Type[] additionalZones);
  }

  /// <summary>The reader of one snapshot format.</summary>
  public interface ISnapshotFormatReader
  {
    string FormatName { get; }
  }
}
