/*
 * Holds the project folder and the file layout settings used when comparison results are written
 * into a project. A missing layout falls back to a default structure name, and a missing
 * schema-name flag becomes false.
 */
namespace Rider.SqlProj.Worker.SchemaComparison.Update;

internal class ProjectUpdateConfiguration
{
  private const string DefaultStructure = "BySchemaAndSchemaType";

  public ProjectUpdateConfiguration(string projectFolder, string fileStructure, bool? includeSchemaNameInFileName)
  {
    ProjectFolder = projectFolder;
    FileStructure = fileStructure ?? DefaultStructure;
    IncludeSchemaNameInFileName = includeSchemaNameInFileName ?? false;
  }

  public string ProjectFolder { get; }

  public string FileStructure { get; }

  public bool IncludeSchemaNameInFileName { get; }
}
