/*
 * Computes a checksum of a file's contents with the algorithm chosen by id, reading the file as a
 * stream.
 */
using System;
using JetBrains.Common.Ide.Core.DocumentsMarkup;
using JetBrains.Util;

namespace JetBrains.dotCover.Ide.Core.DocumentsMarkup.Model.StatementRangesBuilders
{
  public static class DocumentChecksumCalculatorExtension
  {
    public static byte[] CalculateChecksum(this IDocumentChecksumsCalculator calculator,
      FileSystemPath filePath, Guid algorithmId)
    {
      return filePath.ReadStream(stream => calculator.Checksum(stream, algorithmId));
    }

    public static byte[] CalculateChecksum(this IDocumentChecksumsCalculator calculator,
      VirtualFileSystemPath filePath, Guid algorithmId)
    {
      // Virtual paths are converted to native paths and sent to the native-path overload.
      return calculator.CalculateChecksum(filePath.ToNativeFileSystemPath(), algorithmId);
    }
  }
}
