// Stand-in for the coverage core's statement markup of a document: the statements of the
// snapshots' modules that lie in the document, with their coverage. The stand-in engine's snapshot
// names the file of each module whose symbols lie beside it (a section of the stand-in's own); the
// statements are the visible sequence points of the portable symbols' methods in the document. A
// statement is covered when a group of the snapshots holds it: the stand-in's groups hold none (no
// coverage is measured), so each statement comes back uncovered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Text;
using JetBrains.Common.Util;
using JetBrains.dotCover.Workspace.Contract.CoverageTree;
using JetBrains.Profiler.Snapshot;
using JetBrains.Profiler.Snapshot.Storage;
using JetBrains.Util;

namespace JetBrains.dotCover.Workspace.Contract.DocumentsMarkup
{
  public sealed record DocumentStatement(StatementId Id, bool IsCovered, int StartLine, int StartColumn, int EndLine, int EndColumn);

  public static class SnapshotStatements
  {
    /// <summary>The section of a snapshot that names the file of a module with symbols.</summary>
    public const ushort ModuleFileSectionType = 274;

    /// <summary>The statements in the document (in all documents where its path is null).</summary>
    public static IReadOnlyList<DocumentStatement> GetStatements(IEnumerable<FileSystemPath> snapshots, string documentPath)
    {
      var modules = new List<string>();
      foreach (var snapshot in snapshots)
      {
        if (!snapshot.ExistsFile) continue;
        using var storage = SnapshotUtil.Open((FilePathWithHandle)snapshot, FileShare.Read, StreamType.Reader);
        foreach (var section in storage.Sections)
          if (section.Type == ModuleFileSectionType)
          {
            var module = Encoding.UTF8.GetString(section.Data);
            if (!modules.Contains(module)) modules.Add(module);
          }
      }

      var statements = new List<DocumentStatement>();
      for (var moduleIndex = 0; moduleIndex < modules.Count; moduleIndex++)
      {
        var pdb = Path.ChangeExtension(modules[moduleIndex], ".pdb");
        if (!File.Exists(pdb)) continue;
        using var stream = File.OpenRead(pdb);
        using var provider = MetadataReaderProvider.FromPortablePdbStream(stream);
        var reader = provider.GetMetadataReader();
        foreach (var handle in reader.MethodDebugInformation)
        {
          var method = new CoverageNodeId((moduleIndex << 24) | MetadataTokens.GetRowNumber(handle));
          var index = 0;
          foreach (var point in reader.GetMethodDebugInformation(handle).GetSequencePoints())
          {
            if (point.IsHidden) continue;
            var id = new StatementId(method, index++);
            if (documentPath == null || string.Equals(reader.GetString(reader.GetDocument(point.Document).Name), documentPath, StringComparison.Ordinal))
              statements.Add(new DocumentStatement(id, false, point.StartLine, point.StartColumn, point.EndLine, point.EndColumn));
          }
        }
      }
      return statements;
    }
  }
}
