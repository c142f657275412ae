/*
 * Opens remote files through the interaction model and wraps the returned stream id in a
 * read-only, plain write-only or append stream. Opening for write first maps the .NET FileMode to
 * the remote append flag, truncate flag and creation mode. Both open calls block with no timeout,
 * and a failure reply is thrown through GetOrThrow.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.IDE;
using JetBrains.Ijent.FileSystem.Utils;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Ijent.FileSystem.Streams;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
internal class IjentFileStreamFactory
{
  private InteractionContextModel myModel;

  public IjentFileStreamFactory([NotNull] InteractionContextModel model)
  {
    myModel = model;
  }

  [NotNull]
  public ReadOnlyIjentFileStream CreateReadOnly([NotNull] VirtualFileSystemPath path)
  {
    var result = RdCallEx.SyncInterruptible(myModel.OpenRead, path.ToRd(), TimeSpan.MaxValue, ExchangeMoments.None);
    var rdOpenStreamSuccess = result.GetOrThrow<RdOpenStreamSuccess>();
    return new ReadOnlyIjentFileStream(myModel, rdOpenStreamSuccess.StreamId);
  }

  [NotNull]
  public WriteOnlyIjentFileStream CreateWriteOnly([NotNull] VirtualFileSystemPath path, FileMode fileMode, FileShare fileShare)
  {
    var openWriteArgs = CreateOpenWriteArgs(path, fileMode, fileShare);
    var result = RdCallEx.SyncInterruptible(myModel.OpenWrite, openWriteArgs, TimeSpan.MaxValue, ExchangeMoments.None);
    var rdOpenStreamSuccess = result.GetOrThrow<RdOpenStreamSuccess>();
    // Starts the append stream at the current file length.
    var length = fileMode == FileMode.Append ? path.GetFileLength() : 0L;
    return fileMode == FileMode.Append
      ? new AppendWriteOnlyIjentFileStream(myModel, rdOpenStreamSuccess.StreamId, length)
      : new WriteOnlyIjentFileStream(myModel, rdOpenStreamSuccess.StreamId);
  }

  [NotNull]
  private static RdOpenWriteArgs CreateOpenWriteArgs(
    [NotNull] VirtualFileSystemPath path,
    FileMode fileMode,
    FileShare fileShare)
  {
    var appendMode = false;
    var truncate = false;

    // Create is the fallback for any FileMode value that the switch does not list.
    RdCreationMode rdCreationMode = RdCreationMode.Create;
    // Append sets the append flag with Create, and Create truncates with Create. CreateNew and
    // Open map directly. OpenOrCreate becomes Create without truncation, and Truncate truncates an
    // existing file with Open.
    switch (fileMode)
    {
      case FileMode.Append:
        appendMode = true;
        rdCreationMode = RdCreationMode.Create;
        break;
      case FileMode.Create:
        truncate = true;
        rdCreationMode = RdCreationMode.Create;
        break;
      case FileMode.CreateNew:
        rdCreationMode = RdCreationMode.CreateNew;
        break;
      case FileMode.Open:
        rdCreationMode = RdCreationMode.Open;
        break;
      case FileMode.OpenOrCreate:
        rdCreationMode = RdCreationMode.Create;
        break;
      case FileMode.Truncate:
        truncate = true;
        rdCreationMode = RdCreationMode.Open;
        break;
    }

    return new RdOpenWriteArgs(path.ToRd(), appendMode, truncate, rdCreationMode);
  }
}
