/*
 * Writes a small snapshot file holding a module statistics section and two empty sections of one
 * other id, then checks the text summary built from it; a second test feeds a file of another kind
 * and checks the failure text. The expected lines set the format: a header, the group count, the
 * valid modules out of all modules, then the modules sorted by name with their Excluded and NoPdb
 * flags.
 */
using System.IO;
using System.Text;
using JetBrains.Common.Util;
using JetBrains.dotCover.ProfilerLauncher;
using JetBrains.Profiler.Snapshot;
using JetBrains.Profiler.Snapshot.Interface.Section.ModuleStat;
using JetBrains.Profiler.Snapshot.Section.ModuleStat;
using JetBrains.Profiler.Snapshot.Storage;
using JetBrains.Util;
using Xunit;

public class SnapshotSummaryProviderTests
{
  [Fact]
  public void SummaryCountsGroupsAndValidModulesAndListsModulesByName()
  {
    var file = Path.GetTempFileName();
    // The storage is closed at the end of this block, before the summary reads the file.
    using (var storage = SnapshotUtil.Open((FilePathWithHandle)FileSystemPath.Parse(file), FileShare.None, StreamType.Writer))
    {
      var modules = new ModuleStatSection();
      // Worked flags: Zeta is included and has a PDB, so it is the one valid module; Alpha is not
      // included (Excluded), and Beta has no PDB (NoPdb).
      modules.Entries[1] = new() { new ModuleLoadInfo("Zeta", ModuleStatFlags.IsIncluded | ModuleStatFlags.HasPdb), new ModuleLoadInfo("Alpha", ModuleStatFlags.HasPdb) };
      modules.Entries[2] = new() { new ModuleLoadInfo("Beta", ModuleStatFlags.IsIncluded) };
      storage.AddSection(CommonSectionIO.WriteSection(273, modules));
      storage.AddSection(new SnapshotStorageSection(8448, new byte[0]));
      storage.AddSection(new SnapshotStorageSection(8448, new byte[0]));
    }
    var builder = new StringBuilder();
    SnapshotSummaryProvider.AppendSnapshotSummary(builder, file);
    // Split on "\n" and trimmed of "\r" below, so either kind of line ending compares.
    var lines = builder.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
    Assert.Equal(new[] { "Snapshot summary:", "Groups: 2", "Valid modules: 1 out of 3", "Excluded       Alpha", "         NoPdb Beta", "               Zeta" },
                 System.Array.ConvertAll(lines, l => l.TrimEnd('\r')));
  }

  [Fact]
  public void SummaryOfAFileOfAnotherKindTellsTheFailure()
  {
    var file = Path.GetTempFileName();
    File.WriteAllBytes(file, new byte[] { 1, 2, 3, 4, 0, 0, 0, 0 });
    var builder = new StringBuilder();
    SnapshotSummaryProvider.AppendSnapshotSummary(builder, file);
    // The failure is written into the builder, not thrown.
    Assert.StartsWith("Failed to obtain raw snapshot summary.", builder.ToString());
    Assert.Contains("Incorrect snapshot type", builder.ToString());
  }
}
