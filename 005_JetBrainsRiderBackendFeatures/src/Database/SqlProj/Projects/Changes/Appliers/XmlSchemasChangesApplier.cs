/*
 * Turns the XML schema collection part of a project change set into commands. Collections are
 * looked up in the project by name and relational schema, and creations and updates are handled
 * before removals. A collection missing from the project is added to MSBuild with metadata
 * carrying its name and schema. Its definition is then written to disk as either a new or an
 * updated text file.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Extensions;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Disk;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.MsBuild;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Appliers
{
  [SolutionComponent]
  internal class XmlSchemasChangesApplier : ISqlProjectChangesApplier
  {
    public ICollection<SqlProjectUpdateCommand> CreateCommands(
      RdSqlProjectChanges rdProjectChanges,
      IProject project,
      IProjectMark projectMark,
      MsBuildProjectModelSession session)
    {
      var xmlSchemasChanges  = rdProjectChanges.XmlSchemasChanges;
      var result = new List<SqlProjectUpdateCommand>();

      foreach (var schemaCollectionToCreateOrUpdate in xmlSchemasChanges.SchemasToCreateOrUpdate)
      {
        result.AddRange(AddOrUpdateXmlSchemaCollection(schemaCollectionToCreateOrUpdate, project, projectMark, session));
      }

      foreach (var schemaCollectionToRemove in xmlSchemasChanges.SchemasToRemove)
      {
        result.AddRange(RemoveXmlSchemaCollection(schemaCollectionToRemove.Name, schemaCollectionToRemove.Schema, project, projectMark, session));
      }

      return result;
    }

    private static IEnumerable<SqlProjectUpdateCommand> AddOrUpdateXmlSchemaCollection(
      [NotNull] RdSqlProjectAddOrUpdateXmlSchemaCollection? schemaCollection,
      [NotNull] IProject project,
      IProjectMark projectMark,
      MsBuildProjectModelSession session)
    {
      var existingSchemaCollection = project.FindXmlSchemaCollection(schemaCollection.Name, schemaCollection.Schema);
      var absolutePathToFile = VirtualFileSystemPath.ParseRelativelyTo(schemaCollection.Path, project.Location);

      // An existing collection gets no MSBuild command, only a disk write. That write always
      // targets the path from the change set, even if the existing item is somewhere else.
      if (existingSchemaCollection is null)
      {
        yield return new AddFileToMsBuildCommand(absolutePathToFile, session, project, projectMark, GetMetadata(schemaCollection));
      }
      
      // This is checked while the commands are built, so the add-versus-update choice reflects the
      // disk before any command in the batch has run.
      if (absolutePathToFile.ExistsFile)
      {
        yield return new UpdateTextFileOnDiskCommand(schemaCollection.Definition, absolutePathToFile);
      }
      else
      {
        yield return new AddTextFileOnDiskCommand(schemaCollection.Definition, absolutePathToFile);
      }
    }
    
    private static IEnumerable<SqlProjectUpdateCommand> RemoveXmlSchemaCollection(string name, string schema, IProject project, IProjectMark projectMark, MsBuildProjectModelSession session)
    {
      var existingSchemaCollection = project.FindXmlSchemaCollection(name, schema);

      // Removal emits only the MSBuild delete, and no disk command is produced here. If the lookup
      // finds nothing, the null result is passed to the command unchanged.
      yield return new DeleteFileInMsBuildCommand(existingSchemaCollection, session, projectMark);
    }
    
    private static List<RdItemMetadata> GetMetadata([NotNull] RdSqlProjectAddOrUpdateXmlSchemaCollection xmlSchemaCollection)
    {
      // The item records the collection name and the relational schema, the same two values passed
      // to the lookup above.
      return new List<RdItemMetadata>
      {
        new("XMLSchemaCollectionName", xmlSchemaCollection.Name, false),
        new("RelationalSchema", xmlSchemaCollection.Schema, false)
      };
    }
  }
}
