/*
 * Maps a SqlPlatforms flags value to one of three frontend platform kinds. The checks run in
 * order: any data-warehouse flag gives Synapse; otherwise a value sharing no bit with the
 * on-premises mask gives Azure; and anything else gives SqlServer.
 */
using Microsoft.Data.Tools.Schema.SchemaModel;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Platforms = Microsoft.Data.Tools.Schema.SchemaModel.SqlPlatforms;

namespace Rider.Sqlproj.Worker.Projects.Rd.Translators;

public static class TargetPlatformTranslator
{
    private const Platforms CloudDw = Platforms.SqlDw;
    private const Platforms SynapseDw = Platforms.SqlDwUnified;
    private const Platforms OnPremisesPlatforms = (Platforms)134235610;

    public static RdTargetPlatform ToRd(this Platforms platforms)
    {
        switch (platforms)
        {
            // This check comes first, so a value that has a warehouse flag and also on-premises
            // bits still maps to Synapse.
            case var _ when platforms.HasFlag(CloudDw) || platforms.HasFlag(SynapseDw):
                return RdTargetPlatform.Synapse;
            case var _ when (platforms & OnPremisesPlatforms) == 0:
                return RdTargetPlatform.Azure;
            default:
                return RdTargetPlatform.SqlServer;
        }
    }
}
