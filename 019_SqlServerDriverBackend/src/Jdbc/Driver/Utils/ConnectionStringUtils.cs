/*
 * Builds and checks connection strings. Merge joins a URL with extra name=value properties, and
 * Validate parses the result into a SqlConnectionStringBuilder, forcing several settings and
 * rewriting Data Source. Parse errors are returned as an exception in the tuple instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using Microsoft.Data.SqlClient;

namespace SqlServerDriver.Backend.Jdbc.Driver.Utils;

internal static class ConnectionStringUtils
{
    /// <summary>
    /// Appends properties as name=value pairs after the URL, adding a separator when needed; values
    /// are quoted as needed, so a value holding ';' or '=' keeps its meaning.
    /// </summary>
    public static string Merge(string url, IReadOnlyDictionary<string, string>? properties)
    {
        var result = new StringBuilder(url);

        // An empty URL gets no leading separator; for example 'Server=x' becomes 'Server=x;'
        // before the properties follow.
        if (result.Length > 0 && result[result.Length - 1] != ';')
        {
            result.Append(';');
        }

        if (properties != null)
        {
            foreach (var (name, value) in properties)
            {
                DbConnectionStringBuilder.AppendKeyValuePair(result, name, value);
                result.Append(';');
            }
        }

        return result.ToString();
    }
    
    public static (Exception?, SqlConnectionStringBuilder?) Validate(string url)
    {
        try
        {
            // Encrypt=false is placed first, so an Encrypt in the URL, parsed later, overrides it.
            var connectionStringBuilder = new SqlConnectionStringBuilder(GetUrlWithDisabledEncryption(url));

            // Multiple active result sets and pooling are switched off here, overriding whatever
            // the URL set.
            connectionStringBuilder.MultipleActiveResultSets = false;
            connectionStringBuilder.Pooling = false;
            connectionStringBuilder.DataSource = DataSourceTransformer.Transform(connectionStringBuilder.DataSource);

            return (null, connectionStringBuilder);
        }
        catch (Exception e)
        {
            return (e, null);
        }
    }
    
    private static string GetUrlWithDisabledEncryption(string url)
    {
        return "Encrypt=false;" + url;
    }
}
