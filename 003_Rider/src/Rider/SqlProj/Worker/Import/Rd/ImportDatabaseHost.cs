/*
 * Once the worker is up, listens for update-project-from-database requests from the frontend. Each
 * request's project path, connection string, database name and translated extract mode are passed
 * to the importer.
 */
#nullable enable

using JetBrains.Lifetimes;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Rd;
using Rider.Sqlproj.Worker.Startup;

namespace Rider.Sqlproj.Worker.Import.Rd
{
    internal class ImportDatabaseHost : IWorkerInitializedListener
    {
        private readonly DatabaseToProjectImporter _importer;

        public ImportDatabaseHost(DatabaseToProjectImporter importer)
        {
            _importer = importer;
        }

        public void WorkerInitialized(RdModels rdModels)
        {
            var lifetime = rdModels.Frontend.Lifetime;
            // The subscription is made through the protocol scheduler, and only if the frontend
            // model has a protocol. It lasts for the frontend model's lifetime, and that same
            // lifetime is handed to each import.
            rdModels.Frontend.InvokeOrQueue(() =>
            {
                rdModels.Frontend.Model.UpdateProjectFromDatabase.Advise(lifetime, parameters =>
                {
                    BeginProjectUpdate(lifetime, parameters);
                });
            });
        }
        
        private void BeginProjectUpdate(Lifetime lifetime, RdUpdateProjectFromDatabaseParams parameters)
        {
            _importer.Import(lifetime, parameters.ProjectFilePath, parameters.ConnectionString, parameters.DatabaseName, parameters.ExtractMode.FromRd());
        }
    }
}
