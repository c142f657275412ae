/*
 * Copies a project file's path, text and both flags into a snapshot struct.
 */
using Rider.Sqlproj.Worker.Projects.Files;

namespace Rider.Sqlproj.Worker.Projects.Utils;

public static class Translators
{
  public static SqlProjectFileSnapshot AsSnapshot(this SqlProjectFile file)
  {
    return new SqlProjectFileSnapshot(file.Path, file.Text, file.QuotedIdentifier, file.AnsiNulls);
  }
}
