/*
 * File change located by a character offset and length within the file.
 */
using Microsoft.Data.Tools.Schema.SchemaModel;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes.Interfaces;

internal interface IPositionedChangeInFile : IChangeInFile
{
  int Offset { get; }
  int Length { get; }
}
