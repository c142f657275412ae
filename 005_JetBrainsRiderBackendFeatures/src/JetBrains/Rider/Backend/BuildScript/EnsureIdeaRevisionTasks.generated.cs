/*
 * Checks that the commit checked out in the IDEA Ultimate clone under the product home matches the
 * commit pinned in a pointer file, and logs an error or a warning when they differ. The build step
 * first works out the actual revision: it reads `.git` (a directory, or a worktree file pointing
 * elsewhere), then `HEAD`, then either the loose ref file or `packed-refs`. It then reads the
 * expected revision from the pointer file and compares the two strings. Small regex helpers
 * classify file contents and branch names; the only shared data are the constant paths and
 * patterns.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript;
using JetBrains.Application.BuildScript.Application;
using JetBrains.Application.BuildScript.Application.Locking;
using JetBrains.Application.BuildScript.Application.Parts.DetachedComponents;
using JetBrains.Application.BuildScript.Application.Version;
using JetBrains.Application.BuildScript.InspectCode;
using JetBrains.Application.BuildScript.PreCompile;
using JetBrains.Application.PlatformSpecific.NetFramework;
using JetBrains.Build;
using JetBrains.Build.ExternalProcessExecution;
using JetBrains.Build.Joint;
using JetBrains.Diagnostics;
using JetBrains.Util;
using JetBrains.Util.BinaryXml;
using File = System.IO.File;

namespace JetBrains.Rider.Backend.BuildScript
{
  public class EnsureIdeaRevisionTasks
  {
    /// <summary>
    /// Both paths are relative to the product home directory and use backslash separators.
    /// </summary>
    private const string RevisionFilePath = @"Rider\.idea.ultimate.repo";
    private const string DotGitPath = @"Rider\ultimate\.git";

    // MelbeTra disable once InconsistentNaming
    private const string ShaRegex = @"\b[0-9a-f]{5,40}\b"; //by https://stackoverflow.com/a/468692/
    // MelbeTra disable once InconsistentNaming
    private const string HeadRefRegex = @"ref: (\w|-|\/)+"; //.git/HEAD file regex
    // MelbeTra disable once InconsistentNaming
    private const string WorkingTreeFileRegex = @"gitdir: .+"; // Working tree `.git` file regex

    // MelbeTra disable once InconsistentNaming
    private const string MainWaveRegex =
      "^(net[0-9]{3}(-eap[0-9]{1,2})?(-rtm-[0-9]{4}\\.[0-9]\\.[0-9]{1,2})?)$";


    /// <summary>
    /// Decides in order: no clone means silent return; a failed actual or expected read is logged
    /// as an error; equal revisions are silent; a mismatch on a main-wave branch is an error; any
    /// other mismatch, including a detached HEAD with a null branch, is only a warning.
    /// </summary>
    [BuildStep]
    public static LocalPrepareWorkingCopy EnsureIdeaRevision(
      ProductHomeDirArtifact homeDir,
      ILogger logger)
    {
      var dotGitPath = homeDir.ProductHomeDir / DotGitPath;
      if (dotGitPath.Exists == FileSystemPath.Existence.Missing)
      {
        logger.Verbose("IDEA Ultimate repo is not cloned.");
        return LocalPrepareWorkingCopy.Item;
      }

      logger.Verbose("Checking IDEA Ultimate revision.");

      // Current local git revision
      if (!TryExtractActualRevision(homeDir, logger,
        out var actualRevision,
        out var branchName))
      {
        logger.Error("Checking IDEA Ultimate failed. Could not extract HEAD revision from Rider\\ultimate\\.git.");
        return LocalPrepareWorkingCopy.Item;
      }

      // Latest revision specified in .idea.ultimate.repo
      if (!TryExtractExpectedRevision(homeDir, logger, out var expectedRevision))
      {
        logger.Error($"Checking IDEA Ultimate failed. Could not read file {RevisionFilePath}");
        return LocalPrepareWorkingCopy.Item;
      }

      // Ordinal string equality, so an abbreviated SHA compared with a full one counts as a
      // mismatch.
      if (actualRevision.Equals(expectedRevision))
      {
        return LocalPrepareWorkingCopy.Item;
      }

      if (branchName != null && IsMainWave(branchName))
      {
        logger.Error(
          $"Actual revision of IDEA Ultimate repo ({actualRevision}) is not equal to revision in file " +
          $"{RevisionFilePath} ({expectedRevision}). Try to call getIdea.cmd.");
        return LocalPrepareWorkingCopy.Item;
      }

      logger.Warn(
        $"Actual revision of IDEA repo ({actualRevision}) is not equal to pointer file revision ({expectedRevision}). " +
        $"If you have a working branch with commits in the repository and this is the expected situation, ignore this message.");

      return LocalPrepareWorkingCopy.Item;
    }

    /// <summary>
    /// Returns false only when HEAD is missing, has an unknown format, or no `.git` ancestor is
    /// found. `branchName` is set only for a symbolic HEAD.
    /// </summary>
    private static bool TryExtractActualRevision(
      ProductHomeDirArtifact homeDir,
      ILogger logger,
      out string revision,
      [CanBeNull] out string branchName)
    {
      revision = null;
      branchName = null;

      var dotGitPath = homeDir.ProductHomeDir / DotGitPath;
      FileSystemPath gitHeadPath;
      FileSystemPath gitFolderPath;
      string content;

      // A `.git` file means a linked worktree whose content names the real git directory.
      if (dotGitPath.Exists == FileSystemPath.Existence.File)
      {
        //if it's a working tree go to original location based on `.git` file content
        var dotGitContent = dotGitPath.ReadAllText2().Text;
        // These parse problems are logged and processing continues; the path checks below decide
        // the result.
        if (!IsWorkingTree(dotGitContent))
        {
          logger.Error($"Can't parse worktree reference: {dotGitContent}.");
        }

        var parsedGitPath = dotGitContent.Replace("gitdir: ", "").Trim('\t', '\n', '\r');
        var workingTreeOriginalPath = FileSystemPath.TryParse(parsedGitPath);
        if (workingTreeOriginalPath == FileSystemPath.Empty)
        {
          logger.Error($"Can't parse worktree original path: {parsedGitPath}.");
        }

        gitHeadPath = workingTreeOriginalPath / "HEAD";
        gitFolderPath = workingTreeOriginalPath;
        //move up to parent root `.git` folder
        while (gitFolderPath.Name != ".git")
        {
          if (gitFolderPath == FileSystemPath.Empty)
          {
            logger.Error("Can't find .git directory.");
            return false;
          }

          gitFolderPath = gitFolderPath.Parent;
        }
      }
      else
      {
        gitHeadPath = homeDir.ProductHomeDir / DotGitPath / "HEAD";
        gitFolderPath = homeDir.ProductHomeDir / DotGitPath;
      }

      if (gitHeadPath.Exists != FileSystemPath.Existence.File)
      {
        logger.Error($"Git HEAD file does not exist: {gitHeadPath}");
        return false;
      }

      content = gitHeadPath.ReadAllText2().Text;

      // For "ref: refs/heads/net231\n", refPath becomes "refs/heads/net231" and branchName becomes
      // "net231". Only tabs and line breaks are trimmed.
      if (IsHeadRefFile(content))
      {
        var refPath = Regex.Replace(content, @"ref: ", "").Trim('\t', '\n', '\r');
        var refFile = gitFolderPath / refPath;
        if (refFile.ExistsFile)
        {
          revision = refFile.ReadAllText2().Text.Trim('\t', '\n', '\r');
        }
        else
        {
          // revision not exist? packed-refs file exists. This happens when we have a large repo
          revision = ReadPackedRef(gitFolderPath, refPath);
        }

        branchName = refPath.Split('/').Last();
        return true;
      }

      // A detached HEAD holds a bare SHA; branchName stays null, so a mismatch only warns.
      if (IsSha(content))
      {
        revision = content.Trim('\t', '\n', '\r');
        return true;
      }

      logger.Error($"File {gitHeadPath} does not match appropriate format.");
      return false;
    }

    /// <summary>
    /// A badly formatted SHA is logged but still returns true with the text read, so the comparison
    /// runs anyway.
    /// </summary>
    private static bool TryExtractExpectedRevision(
      ProductHomeDirArtifact homeDir,
      ILogger logger,
      out string revision)
    {
      revision = null;

      var revisionFile = homeDir.ProductHomeDir / RevisionFilePath;
      if (revisionFile.Exists != FileSystemPath.Existence.File)
      {
        logger.Error($"Intellij revision file does not exist: {revisionFile}");
        return false;
      }

      revision = revisionFile.ReadAllText2().Text.Trim('\t', '\n', '\r');
      if (!IsSha(revision))
      {
        logger.Error($"Wrong sha format for revision in file {revisionFile}.");
      }

      return true;
    }

    //it behaves differently on different repos. We have a repo, when revision could not be extracted from `ref: "some branch"`
    //but `git show` works with it, so the actual revision could be found in packed-refs file.
    static string ReadPackedRef(FileSystemPath dotGit, string refPath)
    {
      // Unlike the Try methods, this throws on failure, and the exception leaves the build step.
      var packedRefsPath = dotGit / "packed-refs";
      if (!packedRefsPath.ExistsFile)
        throw new Exception($"Cannot find packed ref file {packedRefsPath.QuoteIfNeeded()}.");

      using (var stream = packedRefsPath.OpenFileForReading())
      using (var reader = new StreamReader(stream))
      {
        var space = new[] {' '};
        string line;
        while ((line = reader.ReadLine()) != null)
        {
          if (line.StartsWith("#"))
            continue;

          // Entries look like "<sha> <ref path>"; peeled "^<sha>" lines have no space, so they are
          // skipped as single fields.
          var splitLine = line.Split(space, 2);
          if (splitLine.Length < 2)
            continue;

          var sha = splitLine[0];
          var path = splitLine[1];
          // Returns the first entry whose path equals refPath exactly.
          if (path == refPath)
            return sha;
        }

        throw new Exception(
          $"Couldn't find ref {refPath} among packed refs in file {packedRefsPath.QuoteIfNeeded()}.");
      }
    }

    private static bool IsSha(string text)
    {
      return Regex.IsMatch(text, ShaRegex);
    }

    private static bool IsWorkingTree(string text)
    {
      return Regex.IsMatch(text, WorkingTreeFileRegex);
    }

    private static bool IsHeadRefFile(string text)
    {
      return Regex.IsMatch(text, HeadRefRegex);
    }

    /// <summary>
    /// Only called with a non-null branch name taken from the last segment of the ref path.
    /// </summary>
    private static bool IsMainWave(string branchName)
    {
      return Regex.IsMatch(branchName, MainWaveRegex);
    }
  }
}
