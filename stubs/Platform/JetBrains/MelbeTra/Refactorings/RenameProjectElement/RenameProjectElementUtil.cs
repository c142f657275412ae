// Stand-in for the vendor platform's RenameProjectElementUtil: the texts of a project element's rename
// page and the check of a new name.
using System.Text.RegularExpressions;

namespace JetBrains.MelbeTra.Refactorings.RenameProjectElement
{
  public static class RenameProjectElementUtil
  {
    public static string MakePageTitle(string elementKind) => "Rename " + elementKind;

    public static string MakePageDescription(string elementKind, string name) => "Rename " + elementKind.ToLowerInvariant() + " '" + name + "' to:";

    /// <summary>Whether the name is one the pattern allows; the message tells why not, null when it is.</summary>
    public static bool CheckName(string name, Regex pattern, out string message)
    {
      message = string.IsNullOrWhiteSpace(name) ? "The name must not be empty"
        : !pattern.IsMatch(name) ? "The name '" + name + "' holds characters that are not allowed"
        : null;
      return message == null;
    }
  }
}
