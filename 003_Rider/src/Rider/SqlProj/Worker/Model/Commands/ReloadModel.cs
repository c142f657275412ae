/*
 * Rebuilds a SQL model from scratch from a set of file snapshots. Execute creates an empty
 * TSqlModel for the project's platform and adds each snapshot's script to it. It then replaces the
 * caller's model through the ref parameter, so the old model is dropped rather than edited.
 */
#nullable enable

using System.Collections.Generic;
using JetBrains.Lifetimes;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.SqlServer.Dac.Model;
using Rider.Sqlproj.Worker.Model.Extensions;
using Rider.Sqlproj.Worker.Projects;

namespace Rider.Sqlproj.Worker.Model.Commands
{
    internal class ReloadModel : ISqlModelCommand
    {
        private readonly SqlPlatforms _platforms;
        private readonly TSqlModelOptions _options;
        private readonly IReadOnlyCollection<SqlProjectFileSnapshot> _files;

        public ReloadModel(Lifetime lifetime, SqlPlatforms platforms, TSqlModelOptions options, IReadOnlyCollection<SqlProjectFileSnapshot> files)
        {
            _platforms = platforms;
            _options = options;
            _files = files;
            Lifetime = lifetime;
        }

        public Lifetime Lifetime { get; }

        public void Execute(ref TSqlModel? model)
        {
            // Because the model is fresh, files removed from the project since the last load leave
            // nothing behind.
            var newModel = CreateModel(_platforms, _options);
            
            foreach (var file in _files)
            {
                // When the lifetime ends partway through, the remaining files are skipped, but the
                // model built so far is still assigned below.
                if (Lifetime.IsNotAlive) break;
                // Script errors are caught and logged inside AddOrUpdateFileSafe, so one broken
                // file does not stop the others.
                newModel.AddOrUpdateFileSafe(file);
            }
            
            model = newModel;
        }
     
        /// <summary>
        /// The three listed platforms are built with their own server version; other platforms pass
        /// straight through as the server version of the same value.
        /// </summary>
        private static TSqlModel CreateModel(SqlPlatforms platforms, TSqlModelOptions options)
        {
            switch (platforms)
            {
                case SqlPlatforms.Sql150:
                    return new TSqlModel(SqlServerVersion.Sql150, options);

                case SqlPlatforms.Sql160:
                    return new TSqlModel(SqlServerVersion.Sql160, options);

                case SqlPlatforms.Sql170:
                    return new TSqlModel(SqlServerVersion.Sql170, options);

                default:
                    return new TSqlModel((SqlServerVersion)platforms, options);
            }
        }
    }
}
