/*
 * Returns the single msdb package id, versioned by the platform number taken from the schema
 * provider.
 */
using JetBrains.ProjectModel.Properties.Sqlproj;

namespace Rider.Sqlproj.Host.MsBuild.Sqlproj.Databases;

public class MsdbDatabase : SystemDatabase
{
    public static MsdbDatabase Instance { get; } = new();
    protected override string Name => "Msdb";

    private MsdbDatabase()
    {
    }

    public override (string package, string version) GetPackageAndVersion(DatabaseSchemaProvider schemaProvider)
    {
        // The package is the same for every platform; only the version changes, so a platform
        // number of 150 yields 150.0.0.
        var version = $"{schemaProvider.Platforms.ExtractPlatformNumber()}.0.0";

        return ("Microsoft.SqlServer.Dacpacs.Msdb", version);
    }
}
