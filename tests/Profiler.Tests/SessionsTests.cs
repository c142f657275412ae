using System.IO;
using System.Text.RegularExpressions;
using JetBrains.Profiler.ProfilingSessions.Util;
using JetBrains.Util;
using Xunit;

public class SessionsTests
{
  // A finished snapshot is moved out of the session folder into a folder of its own, named by its
  // time, in the snapshot store; a snapshot that cannot be moved stays where it was.
  [Fact]
  public void SnapshotMovesIntoATimedFolderOfTheStore()
  {
    var root = FileSystemPath.Parse(Path.Combine(Path.GetTempPath(), "sessions-" + Path.GetRandomFileName()));
    var session = SessionsUtil.CreateSessionDirectory(root);
    Assert.Matches(new Regex(@"^dt_\d{6}_\d{9}$"), session.Name);
    var snapshot = session.Combine("snapshot.dtp");
    File.WriteAllText(snapshot.FullPath, "data");

    var moved = SessionsUtil.MoveSnapshotToStore(snapshot, root.Combine("Store"), out var succeed);

    Assert.True(succeed);
    Assert.False(File.Exists(snapshot.FullPath));
    Assert.Equal("data", File.ReadAllText(moved.FullPath));
    Assert.Matches(new Regex(@"/Store/dt_\d{6}_\d{9}/dtsn_\d{4}-\d{2}-\d{2}_\d{9}_\w+\.tmp$"), moved.FullPath);

    var missing = session.Combine("gone.dtp");
    Assert.Equal(missing, SessionsUtil.MoveSnapshotToStore(missing, root.Combine("Store"), out succeed));
    Assert.False(succeed);
    Directory.Delete(root.FullPath, true);
  }
}
