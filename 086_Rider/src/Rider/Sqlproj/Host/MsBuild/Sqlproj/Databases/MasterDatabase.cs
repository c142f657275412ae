/*
 * Maps the project's target platform to the NuGet package id and version for the master system
 * database dacpac.
 */
using JetBrains.ProjectModel.Properties.Sqlproj;

namespace Rider.Sqlproj.Host.MsBuild.Sqlproj.Databases;

public class MasterDatabase : SystemDatabase
{
    public static MasterDatabase Instance { get; } = new();
    protected override string Name => "Master";

    private MasterDatabase()
    {
    }

    public override (string package, string version) GetPackageAndVersion(DatabaseSchemaProvider schemaProvider)
    {
        var platform = schemaProvider.Platforms;

        // Azure and the two Synapse platforms have their own packages at fixed versions. Any other
        // platform uses the shared package, with its extracted platform number as the major
        // version, so 150 gives 150.0.0.
        return platform switch
        {
            SqlPlatforms.Azure => ("Microsoft.SqlServer.Dacpacs.Azure.Master", "160.0.0"),
            SqlPlatforms.Synapse => ("Microsoft.SqlServer.Dacpacs.Synapse.Master", "130.0.0"),
            SqlPlatforms.SynapseServerless => ("Microsoft.SqlServer.Dacpacs.SynapseServerless.Master", "160.0.0"),
            _ => ("Microsoft.SqlServer.Dacpacs.Master", $"{platform.ExtractPlatformNumber()}.0.0")
        };
    }
}
