// Stand-in for the vendor platform's writing of the files a custom tool generates: each file is
// written on disk with its new text; the files written and the errors met are collected.
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.CustomTools
{
  public static class SolutionWriteToDiskEx
  {
    public static void WriteToDisk(this ISolution solution, ICollection<VirtualFileSystemPath> writtenFiles, ICollection<string> errors,
      params (VirtualFileSystemPath path, string content)[] files)
    {
      foreach (var (path, content) in files)
      {
        try
        {
          System.IO.File.WriteAllText(path.FullPath, content);
          writtenFiles.Add(path);
        }
        catch (System.Exception e) when (e is System.IO.IOException || e is System.UnauthorizedAccessException)
        {
          errors.Add($"Unable to write {path.FullPath}: {e.Message}");
        }
      }
    }
  }
}
