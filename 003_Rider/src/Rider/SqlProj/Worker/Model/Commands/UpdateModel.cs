/*
 * Applies one project change to an existing model in place. Removed files are handled first, then
 * added files, then updated files, each through the safe add and remove helpers.
 */
#nullable enable

using JetBrains.Lifetimes;
using Microsoft.SqlServer.Dac.Model;
using Rider.Sqlproj.Worker.Model.Extensions;
using Rider.Sqlproj.Worker.Projects;

namespace Rider.Sqlproj.Worker.Model.Commands
{
    internal class UpdateModel : ISqlModelCommand
    {
        private readonly ProjectChange _change;

        public UpdateModel(Lifetime lifetime, ProjectChange change)
        {
            _change = change;
            Lifetime = lifetime;
        }

        public Lifetime Lifetime { get; }

        public void Execute(ref TSqlModel? model)
        {
            // Without a loaded model there is nothing to patch, so the change is ignored.
            if (model is null) return;
            
            foreach (var removedFile in _change.RemovedFiles)
            {
                // A terminated lifetime throws between files, leaving the model holding whatever
                // files were handled so far.
                Lifetime.ThrowIfNotAlive();
                model.RemoveFileSafe(removedFile);
            }
            
            foreach (var addedFile in _change.AddedFiles)
            {
                Lifetime.ThrowIfNotAlive();
                model.AddOrUpdateFileSafe(addedFile);
            }

            foreach (var updatedFile in _change.UpdatedFiles)
            {
                Lifetime.ThrowIfNotAlive();
                model.AddOrUpdateFileSafe(updatedFile);
            }
        }
    }
}
