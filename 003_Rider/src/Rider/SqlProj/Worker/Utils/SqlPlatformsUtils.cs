/*
 * Maps a database schema provider name to a SqlPlatforms value, turning any exception from the
 * library lookup into null.
 */
using Microsoft.Data.Tools.Schema.SchemaModel;

namespace Rider.Sqlproj.Worker.Utils;

public static class SqlPlatformsUtils
{
    public static SqlPlatforms? DatabaseSchemaProviderToSqlPlatform(string databaseSchemaProvider)
    {
        try
        {
            return SqlPlatformsUtil.DatabaseSchemaProviderToSqlPlatform(databaseSchemaProvider);
        }
        catch (Exception)
        {
            return null;
        }
    }
}
