// Stand-in for the vendor platform's ICommonFileDialogsEx: helpers of the file dialogs.
namespace JetBrains.Application.UI.Controls.FileSystem
{
  public static class ICommonFileDialogsEx
  {
    /// <summary>The extension of a file pattern without its wildcard and dot ("*.txt" is "txt").</summary>
    public static string GetTrimmedExtension(string extension) => extension?.TrimStart('*').TrimStart('.');
  }
}
