/*
 * Base for the singleton system databases: it builds their dacpac paths and leaves package lookup
 * to each subclass. A path is made from a fixed base of MSBuild property references, a folder
 * named after the schema provider, and the lowercased database name. The path is left unexpanded
 * so MSBuild can resolve it. When no folder name is available, the public getters return an empty
 * path, which callers treat as not found.
 */
using JetBrains.ProjectModel.Properties.Sqlproj;
using JetBrains.Util;

namespace Rider.Sqlproj.Host.MsBuild.Sqlproj.Databases;

public abstract class SystemDatabase
{
    private static readonly VirtualFileSystemPath DotNetCoreBasePath = VirtualFileSystemPath
        .Parse(@"$(SystemDacpacsLocation)\SystemDacpacs", InteractionContext.SolutionContext);
    private static readonly VirtualFileSystemPath DotNetFrameworkBasePath = VirtualFileSystemPath
        .Parse(@"$(DacPacRootPath)\Extensions\Microsoft\SQLDB\Extensions\SqlServer", InteractionContext.SolutionContext);
    protected abstract string Name { get; }

    public abstract (string package, string version) GetPackageAndVersion(DatabaseSchemaProvider schemaProvider);

    public VirtualFileSystemPath GetDotNetCorePath(DatabaseSchemaProvider schemaProvider)
    {
        var platform = GetSystemDacpacFolderName(schemaProvider);
        if (platform is not null)
        {
            return GetDotNetCorePath(platform);
        }
        return VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext);
    }

    public VirtualFileSystemPath GetDotNetFrameworkPath(DatabaseSchemaProvider schemaProvider)
    {
        var platform = GetSystemDacpacFolderName(schemaProvider);
        if (platform is not null)
        {
            return GetDotNetFrameworkPath(platform);
        }
        return VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext);
    }

    private VirtualFileSystemPath GetDotNetCorePath(string platform)
    {
        var dacpacFile = AsDacpacFile(Name);
        // For Master and folder AzureDw this yields
        // $(SystemDacpacsLocation)\SystemDacpacs\AzureDw\master.dacpac.
        return DotNetCoreBasePath.Combine(platform).Combine(dacpacFile);
    }

    private VirtualFileSystemPath GetDotNetFrameworkPath(string platform)
    {
        var dacpacFile = AsDacpacFile(Name);
        return DotNetFrameworkBasePath.Combine(platform).Combine("SqlSchemas").Combine(dacpacFile);
    }

    private static string AsDacpacFile(string databaseName) => databaseName.ToLower() + ".dacpac";

    private static string? GetSystemDacpacFolderName(DatabaseSchemaProvider schemaProvider)
    {
        // Only Dw is renamed, to AzureDw, and any other name is used as it is. A null name also
        // falls through as null, which is the only case where the getters return an empty path.
        var folder = schemaProvider.Name switch
        {
            "Dw" => "AzureDw",
            var otherPlatform => otherPlatform
        };
        return folder;
    }
}
