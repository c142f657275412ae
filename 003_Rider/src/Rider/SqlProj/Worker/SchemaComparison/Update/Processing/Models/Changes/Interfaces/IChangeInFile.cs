/*
 * Project change tied to one file and applied through a FileContentManager.
 */
using Rider.SqlProj.Worker.SchemaComparison.Update.Applying.Files;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes.Interfaces;

internal interface IChangeInFile : IProjectChange
{
  string File { get; }

  void Apply(FileContentManager fileContentManager);
}
