using System;
using System.IO;
using JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Xunit;

public class AiActivityLogTests
{
  // A session's log written over an older, longer log of the same name holds only its own entries,
  // so the history read back from it is this session's.
  [Fact]
  public void SessionLogReplacesAnOlderLogOfTheSameName()
  {
    var path = Path.GetTempFileName();
    File.WriteAllText(path, new string('x', 1000));
    new FileActivityReport(FileSystemPath.Parse(path)).Report(ProfilerAiActivityType.User, "Why is it slow?");
    using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
      Assert.Equal("------------------------------ User ------------------------------\r\nWhy is it slow?\r\n" + Environment.NewLine, reader.ReadToEnd());
    File.Delete(path);
  }
}
