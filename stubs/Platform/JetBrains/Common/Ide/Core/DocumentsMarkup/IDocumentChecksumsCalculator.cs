// Stand-in for the vendor platform's calculator of document checksums (by the algorithm a symbol
// file names), with which coverage data is matched to the documents it was taken from.
using System;
using System.IO;

namespace JetBrains.Common.Ide.Core.DocumentsMarkup
{
  public interface IDocumentChecksumsCalculator
  {
    byte[] Checksum(Stream stream, Guid algorithmId);
  }
}
