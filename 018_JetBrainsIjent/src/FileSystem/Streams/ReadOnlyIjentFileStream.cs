/*
 * A remote file stream that is fixed to read access, so its write methods throw
 * NotSupportedException.
 */
using System.IO;
using JetBrains.Annotations;
using JetBrains.Rider.Model;

namespace JetBrains.Ijent.FileSystem.Streams;

internal class ReadOnlyIjentFileStream(
  [NotNull] InteractionContextModel model,
  int streamId)
  : IjentFileStream(model, streamId, FileAccess.Read);
