namespace Rider.Sqlproj.Worker.Projects;

/// <summary>
/// An enumeration of file structure modes for the SQL project file.
/// Values are by design and consistent with the SQLTools extension.
/// </summary>
public enum SqlProjFileStructure
{
  /// <summary>
  /// The values are implicit (0, 1, 2), so inserting or reordering members changes them.
  /// </summary>
  BySchemaAndSchemaType,
  BySchema,
  BySchemaType
}
