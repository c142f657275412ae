/*
 * A remote file stream that is fixed to write access, so its read methods throw
 * NotSupportedException.
 */
using System.IO;
using JetBrains.Annotations;
using JetBrains.Rider.Model;

namespace JetBrains.Ijent.FileSystem.Streams;

internal class WriteOnlyIjentFileStream(
  [NotNull] InteractionContextModel model,
  int streamId)
  : IjentFileStream(model, streamId, FileAccess.Write);
