/*
 * Replaces the default snapshot folder provider with one that places snapshots in a RiderSnapshots
 * folder under the user profile directory.
 */
using System;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.UI.Help.ExceptionReport.SelfProfilingTool;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Diagnostics;

[ShellComponent]
public class RiderSnapshotFolderProvider : SnapshotFolderProvider, IHideImplementation<SnapshotFolderProvider>
{
  public override FileSystemPath GetSnapshotsFolder()
  {
    var folder = Environment.SpecialFolder.UserProfile.ToFileSystemPath();
    return folder / "RiderSnapshots";
  }
}
