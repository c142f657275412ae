/*
 * Groups four boolean data controllers that decide whether timeline and performance snapshots open
 * in VS by default and whether top methods and charts are shown.
 */
#region

using JetBrains.Annotations;
using JetBrains.Common.Util.DataPipes;

#endregion

namespace JetBrains.DotTrace.Ide.Core.Interface
{
    public interface IVSIntegrationShellSettingsProvider
    {
        IDataController<bool> OpenTimelineSnapshotInVSByDefault { get; }
        IDataController<bool> OpenPerformanceSnapshotsInVSByDefault { get; }
        IDataController<bool> ShowTopMethods { get; }
        IDataController<bool> ShowCharts { get; }
    }
}
