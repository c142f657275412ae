// Stand-in for the vendor platform's FileContentTracker: writes the files of the project model (project
// files and those it makes) and keeps a hash of the content it wrote to each, so that a later change
// on disk can be told from its own writes. A change by lines is applied to the file's lines as they
// are on disk, each line keeping the file's line ending.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Text;

namespace JetBrains.ProjectModel.ProjectsHost.LiveTracking
{
  public class FileContentTracker
  {
    private readonly Dictionary<VirtualFileSystemPath, int> myStamps = new Dictionary<VirtualFileSystemPath, int>();

    public FileContentTracker(Lifetime lifetime, ILogger logger)
    {
      Logger = logger;
    }

    protected ILogger Logger { get; }

    public virtual void Write(VirtualFileSystemPath location, string content)
    {
      File.WriteAllText(location.FullPath, content);
      UpdateModificationStamp(location, path => HashOf(File.ReadAllText(path.FullPath)));
    }

    public virtual void ApplyChange(VirtualFileSystemPath location, SimpleTextDiff diff, Action<SimpleTextDiffConflictException> onError)
    {
      try
      {
        var (lineEnding, _) = ReadLineEnding(location);
        var separator = lineEnding switch { LineEnding.CRLF => "\r\n", LineEnding.CR => "\r", _ => "\n" };
        var text = File.ReadAllText(location.FullPath);
        var lines = text.Split(separator);
        Write(location, string.Join(separator, diff.Apply(lines)));
      }
      catch (SimpleTextDiffConflictException e)
      {
        onError(e);
      }
    }

    /// <summary>Whether the content's hash differs from the one of the last write (true when there was none).</summary>
    protected bool IsContentHashChanged(VirtualFileSystemPath location, Func<VirtualFileSystemPath, int> hash, out int oldHash, out int newHash)
    {
      newHash = hash(location);
      lock (myStamps)
        return !myStamps.TryGetValue(location, out oldHash) || oldHash != newHash;
    }

    protected void UpdateModificationStamp(VirtualFileSystemPath location, Func<VirtualFileSystemPath, int> hash)
    {
      var value = hash(location);
      lock (myStamps) myStamps[location] = value;
    }

    /// <summary>How the file's first line ends (undefined for a file of one line, or none), with the file's encoding.</summary>
    public static (LineEnding, Encoding) ReadLineEnding(VirtualFileSystemPath location)
    {
      if (!File.Exists(location.FullPath)) return (LineEnding.Undefined, null);
      using var reader = new StreamReader(location.FullPath, detectEncodingFromByteOrderMarks: true);
      var text = reader.ReadToEnd();
      var newLine = text.IndexOfAny(new[] { '\r', '\n' });
      var ending = newLine < 0 ? LineEnding.Undefined
        : text[newLine] == '\n' ? LineEnding.LF
        : newLine + 1 < text.Length && text[newLine + 1] == '\n' ? LineEnding.CRLF : LineEnding.CR;
      return (ending, reader.CurrentEncoding);
    }

    private static unsafe int HashOf(string content)
    {
      var hasher = new ContentHasher();
      fixed (char* chars = content) hasher.Next(chars, content.Length);
      return hasher.GetHash();
    }

    /// <summary>The hash of a content given in pieces.</summary>
    public sealed class ContentHasher
    {
      private int myHash = 17;

      public unsafe void Next(char* content, int length)
      {
        for (var i = 0; i < length; i++) myHash = unchecked(myHash * 31 + content[i]);
      }

      public int GetHash() => myHash;
    }
  }
}
