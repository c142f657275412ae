/*
 * Turns a project's MSBuild reference items into protocol reference objects, keyed by full path.
 * GetReferences passes each item through CreateReference. CreateReference picks a builder by item
 * type and, for ProjectReference, by whether the include ends in .sqlproj. Each builder resolves a
 * full path through GetFullPath and then copies the matching metadata into a new protocol object.
 * GetFullPath prefers HintPath over the evaluated include and roots relative paths at the project
 * folder. Items with no usable path, or with an unhandled item type, come back null and are
 * dropped before the dictionary is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Extensions;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.ProjectModel;

internal static class SqlProjectReferencesFactory
{
    public static Dictionary<string, RdDatabaseProjectReference> GetReferences([NotNull] VirtualFileSystemPath projectFolder, [NotNull] MsBuildProjectPart projectPart)
    {
        // ToDictionary throws ArgumentException when two items resolve to the same full path, for
        // example a Reference and an ArtifactReference whose HintPath values both point at the
        // same file.
        return projectPart
            .GetAllReferencesForSqlProj()
            .Select(x => CreateReference(projectFolder, x))
            .Where(referenceInfo => referenceInfo != null)
            .ToDictionary(referenceInfo => referenceInfo.Path, referenceInfo => referenceInfo);
    }

    [CanBeNull]
    private static RdDatabaseProjectReference CreateReference([NotNull] VirtualFileSystemPath projectFolder, MsBuildProjectItem projectItem)
    {
        // The guarded ProjectReference arm must come before the unguarded one; for example,
        // "..\Db\Db.sqlproj" becomes a database-project reference, while "..\App\App.csproj" falls
        // through to the other-project builder.
        return projectItem.ItemType switch
        {
            "ProjectReference" when IsSqlProjectReference(projectItem) => CreateSqlProjectReference(projectFolder, projectItem),
            "ProjectReference" => CreateNonSqlProjectReference(projectFolder, projectItem),
            "Reference" => CreateAssemblyReference(projectFolder, projectItem),
            "ArtifactReference" => CreateArtifactReference(projectFolder, projectItem),
            _ => null
        };
    }

    [CanBeNull]
    private static RdDatabaseProjectToDatabaseProjectReference CreateSqlProjectReference([NotNull] VirtualFileSystemPath projectFolder, MsBuildProjectItem projectItem)
    {
        string fullPath = GetFullPath(projectFolder, projectItem);
        if (fullPath == null) return null;
        // A .sqlproj reference carries the same four metadata values as an artifact reference and
        // differs only in the protocol type it creates.
        var sqlReference = new RdDatabaseProjectToDatabaseProjectReference(fullPath);
        sqlReference.ServerSqlCmdVariable.Set(projectItem.GetMetadataValue("ServerSqlCmdVariable"));
        sqlReference.DatabaseSqlCmdVariable.Set(projectItem.GetMetadataValue("DatabaseSqlCmdVariable"));
        sqlReference.DatabaseVariableLiteralValue.Set(projectItem.GetMetadataValue("DatabaseVariableLiteralValue"));
        sqlReference.SuppressMissingDependenciesErrors.Set(projectItem.GetMetadataBoolValue("SuppressMissingDependenciesErrors"));
        return sqlReference;
    }

    [CanBeNull]
    private static RdDatabaseProjectToOtherProjectReference CreateNonSqlProjectReference([NotNull] VirtualFileSystemPath projectFolder, MsBuildProjectItem projectItem)
    {
        string fullPath = GetFullPath(projectFolder, projectItem);
        if (fullPath == null) return null;
        // A non-SQL project reference copies the same six metadata values as an assembly reference
        // below.
        var clrReference = new RdDatabaseProjectToOtherProjectReference(fullPath);
        clrReference.SqlAssemblyName.Set(projectItem.GetMetadataValue("SqlAssemblyName"));
        clrReference.SqlOwnerName.Set(projectItem.GetMetadataValue("SqlOwnerName"));
        clrReference.IsVisible.Set(projectItem.GetMetadataBoolValue("IsVisible"));
        clrReference.SqlPermissionSet.Set(projectItem.GetMetadataValue("SqlPermissionSet"));
        clrReference.IsModelAware.Set(projectItem.GetMetadataBoolValue("IsModelAware"));
        clrReference.GenerateSqlClrDdl.Set(projectItem.GetMetadataBoolValue("GenerateSqlClrDdl"));
        return clrReference;
    }

    [CanBeNull]
    private static RdDatabaseProjectToAssemblyReference CreateAssemblyReference([NotNull] VirtualFileSystemPath projectFolder, MsBuildProjectItem projectItem)
    {
        string fullPath = GetFullPath(projectFolder, projectItem);
        if (fullPath == null) return null;
        var clrReference = new RdDatabaseProjectToAssemblyReference(fullPath);
        clrReference.SqlAssemblyName.Set(projectItem.GetMetadataValue("SqlAssemblyName"));
        clrReference.SqlOwnerName.Set(projectItem.GetMetadataValue("SqlOwnerName"));
        clrReference.IsVisible.Set(projectItem.GetMetadataBoolValue("IsVisible"));
        clrReference.SqlPermissionSet.Set(projectItem.GetMetadataValue("SqlPermissionSet"));
        clrReference.IsModelAware.Set(projectItem.GetMetadataBoolValue("IsModelAware"));
        clrReference.GenerateSqlClrDdl.Set(projectItem.GetMetadataBoolValue("GenerateSqlClrDdl"));
        return clrReference;
    }

    [CanBeNull]
    private static RdDatabaseProjectToArtifactReference CreateArtifactReference([NotNull] VirtualFileSystemPath projectFolder, MsBuildProjectItem projectItem)
    {
        string fullPath = GetFullPath(projectFolder, projectItem);
        if (fullPath == null) return null;
        var artifactReference = new RdDatabaseProjectToArtifactReference(fullPath);
        artifactReference.ServerSqlCmdVariable.Set(projectItem.GetMetadataValue("ServerSqlCmdVariable"));
        artifactReference.DatabaseSqlCmdVariable.Set(projectItem.GetMetadataValue("DatabaseSqlCmdVariable"));
        artifactReference.DatabaseVariableLiteralValue.Set(projectItem.GetMetadataValue("DatabaseVariableLiteralValue"));
        artifactReference.SuppressMissingDependenciesErrors.Set(projectItem.GetMetadataBoolValue("SuppressMissingDependenciesErrors"));
        return artifactReference;
    }

    private static bool IsSqlProjectReference(MsBuildProjectItem msBuildProjectItem)
    {
        // Only the extension is checked, case-insensitively, so "Db.SQLPROJ" matches but the
        // file's contents are never inspected.
        return msBuildProjectItem.EvaluatedInclude.EndsWith(".sqlproj", StringComparison.OrdinalIgnoreCase);
    }

    [CanBeNull]
    private static string GetFullPath([NotNull] VirtualFileSystemPath projectFolder, MsBuildProjectItem projectItem)
    {
        VirtualFileSystemPath path = GetPathToItem(projectItem);
        // An empty path, as when the item has neither a HintPath nor an include, yields null and
        // drops the item.
        if (path.IsEmpty)
            return null;
        // Relative paths are joined to the project folder; for example, folder C:\Db with
        // "Lib\Lib.dll" gives C:\Db\Lib\Lib.dll.
        if (!path.IsAbsolute)
            return projectFolder.Combine(path.FullPath).FullPath;
        return path.FullPath;
    }


    private static VirtualFileSystemPath GetPathToItem(MsBuildProjectItem projectItem)
    {
        string pathFromItem = RetrievePathFromItem(projectItem);
        // When there is no text, an empty path for the solution context is returned instead of
        // null, so GetFullPath can test IsEmpty.
        return !string.IsNullOrEmpty(pathFromItem)
            ? VirtualFileSystemPath.TryParse(pathFromItem, InteractionContext.SolutionContext)
            : VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext);
    }

    private static string RetrievePathFromItem(MsBuildProjectItem projectItem)
    {
        // The `HintPath` metadata overrides the `Include` attribute of the `<Reference>` node
        var hintPath = projectItem.GetMetadataValue("HintPath");
        // Every item type handled here goes through this method, so a HintPath on a
        // ProjectReference or an ArtifactReference also takes precedence over its include.
        return string.IsNullOrEmpty(hintPath)
            ? projectItem.EvaluatedInclude
            : hintPath;
    }
}
