using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Results;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands;

/// <summary>
/// Abstract class for command that makes single change to project
/// </summary>
internal abstract class SqlProjectUpdateCommand
{
    /// <summary>
    /// Applies one change and reports success or a localized failure reason instead of throwing.
    /// </summary>
    public abstract SqlProjectUpdateCommandExecutionStatus Execute();

    /// <summary>
    /// Does nothing by default, so commands that do not override it cannot be undone.
    /// </summary>
    public virtual void Rollback()
    {
    }
}
