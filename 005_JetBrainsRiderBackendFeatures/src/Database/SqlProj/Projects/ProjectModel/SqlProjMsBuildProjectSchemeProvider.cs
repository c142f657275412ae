/*
 * Registers with the MSBuild project scheme the item types, item metadata names and project
 * properties that SQL database projects use. BuildScheme calls four helpers, each adding the names
 * for one kind of reference or setting, and the names match those read in
 * SqlProjectReferencesFactory.
 */
using JetBrains.Application;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.ProjectModel;

[ShellComponent]
public class SqlProjMsBuildProjectSchemeProvider : IMsBuildProjectSchemeProvider
{
    public void BuildScheme(MsBuildProjectScheme scheme)
    {
        RegisterSqlCmdVariable(scheme);
        RegisterArtifactAndSqlProjectReference(scheme);
        RegisterAssemblyAndOtherProjectReference(scheme);
        RegisterSelfReference(scheme);
    }

    /// <summary>
    /// Adds the SqlCmdVariable item type together with its DefaultValue and Value metadata.
    /// </summary>
    private static void RegisterSqlCmdVariable(MsBuildProjectScheme scheme)
    {
        scheme.RegisterItem("SqlCmdVariable");
        scheme.RegisterMetadata("DefaultValue");
        scheme.RegisterMetadata("Value");
    }

    /// <summary>
    /// SqlProjectReferencesFactory reads these four metadata names from both ArtifactReference
    /// items and ProjectReference items that point at .sqlproj files.
    /// </summary>
    private static void RegisterArtifactAndSqlProjectReference(MsBuildProjectScheme scheme)
    {
        scheme.RegisterItem("ArtifactReference");
        scheme.RegisterMetadata("ServerSqlCmdVariable");
        scheme.RegisterMetadata("DatabaseSqlCmdVariable");
        scheme.RegisterMetadata("DatabaseVariableLiteralValue");
        scheme.RegisterMetadata("SuppressMissingDependenciesErrors");
    }

    /// <summary>
    /// No item type is registered here, because these metadata names are read from ordinary
    /// Reference and non-.sqlproj ProjectReference items.
    /// </summary>
    private static void RegisterAssemblyAndOtherProjectReference(MsBuildProjectScheme scheme)
    {
        scheme.RegisterMetadata("SqlAssemblyName");
        scheme.RegisterMetadata("SqlOwnerName");
        scheme.RegisterMetadata("IsVisible");
        scheme.RegisterMetadata("SqlPermissionSet");
        scheme.RegisterMetadata("IsModelAware");
        scheme.RegisterMetadata("GenerateSqlClrDdl");
    }

    /// <summary>
    /// These are project-level counterparts of the per-reference metadata above, so IsVisible,
    /// IsModelAware and GenerateSqlClrDdl are registered both as metadata and as properties.
    /// </summary>
    private static void RegisterSelfReference(MsBuildProjectScheme scheme)
    {
        scheme.RegisterProperty("AssemblyName");
        scheme.RegisterProperty("AssemblyOwner");
        scheme.RegisterProperty("PermissionSet");
        scheme.RegisterProperty("IsVisible");
        scheme.RegisterProperty("IsModelAware");
        scheme.RegisterProperty("GenerateSqlClrDdl");
    }
}
