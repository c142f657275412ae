/*
 * Any project change that can describe itself as text.
 */
namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes.Interfaces;

internal interface IProjectChange
{
  string Describe();
}
