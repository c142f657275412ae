/*
 * Serves two synchronous protocol calls on the database model. One parses a connection string into
 * key/value pairs, and the other builds a connection string from pairs. Both rely on
 * DbConnectionStringBuilder for the format's syntax, quoting and escaping. An ArgumentException is
 * turned into a failure result carrying its message instead of propagating. The handlers are
 * installed once, from the constructor, on the protocol solution's database model.
 */
using System.Collections.Generic;
using System.Data.Common;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Database.ConnectionStrings
{
    [SolutionComponent]
    public class ConnectionStringsHost
    {
        [NotNull]private readonly ISolution mySolution;

        public ConnectionStringsHost([NotNull] ISolution solution)
        {
            mySolution = solution;
            
            var databaseModel = mySolution.GetProtocolSolution().GetDatabaseModel();
            Subscribe(databaseModel);
        }

        private static void Subscribe([NotNull] DatabaseModel databaseModel)
        {
            // With SetSync, the handler runs synchronously and its return value becomes the
            // response to the call.
            databaseModel.ParseConnectionString.SetSync(connectionString =>
            {
                try
                {
                    // Assigning ConnectionString parses the text immediately, so malformed input
                    // throws here and is reported by the catch below. For example,
                    // "Server=db;Database=app" produces two pairs, one for each key.
                    var dbConnectionStringBuilder = new DbConnectionStringBuilder { ConnectionString = connectionString };
                    var pairs = new List<RdConnectionStringKeyValuePair>();
                    var keys = dbConnectionStringBuilder.Keys;
                    if (keys == null)
                        return new ParseConnectionStringSuccess(pairs);
                    foreach (string key in keys)
                    {
                        // Entries whose value is not a string are left out of the result rather
                        // than converted.
                        var value = dbConnectionStringBuilder[key] as string;
                        if (value != null)
                        {
                            pairs.Add(new RdConnectionStringKeyValuePair(key, value));
                        }
                    }
                    return new ParseConnectionStringSuccess(pairs);
                }
                catch (System.ArgumentException e)
                {
                    // The cast gives the lambda a single return type, the shared base result type,
                    // across both the success and failure branches.
                    return new ParseConnectionStringFailure(e.Message) as ParseConnectionStringResult;
                }
            });

            databaseModel.ConstructConnectionString.SetSync(keyValuePairs =>
            {
                try
                {
                    var connectionStringBuilder = new System.Text.StringBuilder();
                    foreach (var keyValuePair in keyValuePairs)
                    {
                        // AppendKeyValuePair adds each pair with the quoting the format needs and
                        // places separators between pairs. An invalid key throws
                        // ArgumentException, and an empty pair list yields an empty string.
                        DbConnectionStringBuilder.AppendKeyValuePair(connectionStringBuilder, keyValuePair.Key, keyValuePair.Value);
                    }

                    return new ConstructConnectionStringSuccess(connectionStringBuilder.ToString());
                }
                catch (System.ArgumentException e)
                {
                    return new ConstructConnectionStringFailure(e.Message) as ConstructConnectionStringResult;
                }
            });
        }
    }
}
