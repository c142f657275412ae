/*
 * Reads a coverage snapshot file and appends a text summary to a caller's StringBuilder. It opens
 * the storage and checks its magic value, then scans the sections once. During that scan it keeps
 * the module stat section and counts statement coverage index sections as groups. It then lists
 * the modules sorted by assembly name with included and PDB markers, and counts those that are
 * both included and have a PDB. Any failure is written into the builder instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JetBrains.Common.Util;
using JetBrains.Profiler.Snapshot;
using JetBrains.Profiler.Snapshot.Interface.Section.ModuleStat;
using JetBrains.Profiler.Snapshot.Section.ModuleStat;
using JetBrains.Profiler.Snapshot.Storage;
using JetBrains.Util;

namespace JetBrains.dotCover.ProfilerLauncher
{
  public static class SnapshotSummaryProvider
  {
    private const ushort ModuleStatSectionType = 273;
    private const ushort StatementCoverageIndexSectionType = 8448;
    private const string ExcludedText = "Excluded";
    private const string NoPdbText = "NoPdb";
    /// <summary>
    /// Blank strings as wide as "Excluded" and "NoPdb" keep assembly names aligned, e.g. an
    /// included module with a PDB prints 8 spaces, a space, 5 spaces, a space, then its name.
    /// </summary>
    private static readonly string ourIncludedText = new(' ', ExcludedText.Length);
    private static readonly string ourHasPdbText = new(' ', NoPdbText.Length);

    public static void AppendSnapshotSummary(StringBuilder builder, string snapshotFile)
    {
      try
      {
        using ISnapshotStorage storage = OpenStorage(snapshotFile);
        ModuleStatSection? moduleStatSection = null;
        int groupCount = 0;
        foreach (SnapshotStorageSection section in storage.Sections)
        {
          // If several module stat sections are present, the last one read is used.
          if (section.Type == ModuleStatSectionType)
            moduleStatSection = CommonSectionIO.ReadSection<ModuleStatSection>(section);
          else if (section.Type == StatementCoverageIndexSectionType)
            groupCount++;
        }

        builder.AppendLine("Snapshot summary:");

        // Without this section only the header and a marker are written, with no groups or module
        // lines.
        if (moduleStatSection == null)
        {
          builder.AppendLine("<module stat section not found>");
          return;
        }

        var modules = new List<string>();
        int validModuleCount = 0;
        int moduleCount = 0;
        // Each entry's Value collection is flattened into one sequence of modules.
        foreach (var moduleInfo in moduleStatSection.Entries
                                                    .SelectMany(static x => x.Value)
                                                    .OrderBy(static x => x.AssemblyName))
        {
          modules.Add(ModuleLoadInfoToString(moduleInfo));
          moduleCount++;
          if (moduleInfo.Flags.HasFlag(ModuleStatFlags.IsIncluded) &&
              moduleInfo.Flags.HasFlag(ModuleStatFlags.HasPdb))
          {
            validModuleCount++;
          }
        }

        builder.Append("Groups: ").AppendLine(groupCount > 0 ? groupCount.ToString() : "<none>");

        // E.g. 5 modules, 3 of them both included and with a PDB, gives "Valid modules: 3 out of
        // 5".
        builder.Append("Valid modules: ").Append(validModuleCount);
        builder.Append(" out of ").Append(moduleCount).AppendLine();

        foreach (string module in modules)
        {
          // Each module line is preceded by a newline, so the summary ends without a trailing
          // newline.
          builder.AppendLine();
          builder.Append(module);
        }
      }
      catch (Exception exception)
      {
        // Whatever text was appended before the failure stays in the builder, followed by this
        // message and the exception.
        builder.AppendLine("Failed to obtain raw snapshot summary.");
        builder.AppendLine(exception.ToString());
      }
    }

    private static ISnapshotStorage OpenStorage(string source)
    {
      ISnapshotStorage storage = SnapshotUtil.Open((FilePathWithHandle)FileSystemPath.Parse(source), FileShare.Read, StreamType.Reader);
      // On a mismatch the storage is disposed before throwing, so no open handle is left; the
      // caller's catch reports the exception.
      if (storage.Magic != 1447253060u)
      {
        storage.Dispose();
        throw new ApplicationException("Incorrect snapshot type");
      }
      return storage;
    }

    private static string ModuleLoadInfoToString(ModuleLoadInfo info)
    {
      var builder = new StringBuilder();
      builder.Append(info.Flags.HasFlag(ModuleStatFlags.IsIncluded) ? ourIncludedText : ExcludedText);
      builder.Append(" ");
      builder.Append(info.Flags.HasFlag(ModuleStatFlags.HasPdb) ? ourHasPdbText : NoPdbText);
      builder.Append(" ");
      builder.Append(info.AssemblyName ?? "<unknown>");
      return builder.ToString();
    }
  }
}
