/*
 * Marks a failed SQL project update and adds nothing to its base.
 */
namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Exceptions;

internal class SqlProjectUpdateFailedException : SqlProjectUpdateException;
