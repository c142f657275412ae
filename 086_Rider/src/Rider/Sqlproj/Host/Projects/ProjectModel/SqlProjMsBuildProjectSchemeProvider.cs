/*
 * Describes to the MSBuild project host which SQL project properties, item types and item metadata
 * to read, as one scheme built by BuildScheme. BuildScheme fills the scheme through five static
 * helpers in a fixed order, and each helper adds names to the same MsBuildProjectScheme instance.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;

namespace Rider.Sqlproj.Host.Projects.ProjectModel;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
public class SqlProjMsBuildProjectSchemeProvider : IMsBuildProjectSchemeProvider
{
    public void BuildScheme(MsBuildProjectScheme scheme)
    {
        // Only the two fallback properties are registered with true as the second argument; every
        // other property name in this class passes false.
        RegisterPropertiesForExpansion(scheme);
        RegisterSqlCmdVariable(scheme);
        RegisterArtifactAndSqlProjectReference(scheme);
        RegisterAssemblyAndOtherProjectReference(scheme);
        RegisterSelfReference(scheme);
    }

    private static void RegisterPropertiesForExpansion(MsBuildProjectScheme scheme)
    {
        scheme.RegisterProperty("AssetTargetFallback", true);
        scheme.RegisterProperty("PackageTargetFallback", true);
    }

    private static void RegisterSqlCmdVariable(MsBuildProjectScheme scheme)
    {
        // Of the metadata names in this class, only Value is registered with true as its second
        // argument.
        scheme.RegisterItem("SqlCmdVariable");
        scheme.RegisterMetadata("DefaultValue", false);
        scheme.RegisterMetadata("Value", true);
    }

    private static void RegisterArtifactAndSqlProjectReference(MsBuildProjectScheme scheme)
    {
        scheme.RegisterItem("ArtifactReference");
        scheme.RegisterMetadata("ServerSqlCmdVariable", false);
        scheme.RegisterMetadata("DatabaseSqlCmdVariable", false);
        scheme.RegisterMetadata("DatabaseVariableLiteralValue", false);
        scheme.RegisterMetadata("SuppressMissingDependenciesErrors", false);
        scheme.RegisterMetadata("PackageId", false);
        scheme.RegisterMetadata("IsSystemDacpac", false);
    }

    private static void RegisterAssemblyAndOtherProjectReference(MsBuildProjectScheme scheme)
    {
        // No item is registered in this helper; in call order, its metadata names follow the
        // ArtifactReference registration.
        scheme.RegisterMetadata("SqlAssemblyName", false);
        scheme.RegisterMetadata("SqlOwnerName", false);
        scheme.RegisterMetadata("IsVisible", false);
        scheme.RegisterMetadata("SqlPermissionSet", false);
        scheme.RegisterMetadata("IsModelAware", false);
        scheme.RegisterMetadata("GenerateSqlClrDdl", false);
    }

    private static void RegisterSelfReference(MsBuildProjectScheme scheme)
    {
        // IsVisible, IsModelAware and GenerateSqlClrDdl appear both here as properties and in the
        // previous helper as metadata.
        scheme.RegisterProperty("AssemblyName", false);
        scheme.RegisterProperty("AssemblyOwner", false);
        scheme.RegisterProperty("PermissionSet", false);
        scheme.RegisterProperty("IsVisible", false);
        scheme.RegisterProperty("IsModelAware", false);
        scheme.RegisterProperty("GenerateSqlClrDdl", false);
    }
}
