using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.Features.OpenSnapshotDialog;
using JetBrains.Util;

#nullable enable
namespace JetBrains.dotTrace.SdkDaemon.ShellComponents
{
    // The daemon has no UI, so the dialog returns an empty path instead of showing anything.
    [ShellComponent(Instantiation.DemandAnyThreadSafe)]
    internal sealed class StubOpenTimelineSnapshotDialog : IOpenTimelineSnapshotDialog
    {
        /// <summary>
        /// The filter provider is ignored; callers must treat FileSystemPath.Empty as "no snapshot
        /// chosen".
        /// </summary>
        public Task<FileSystemPath> ShowAsync(IDataSink<SnapshotFilter>? filterProvider = null) =>
            System.Threading.Tasks.Task.FromResult(FileSystemPath.Empty);
    }
}
#nullable restore
