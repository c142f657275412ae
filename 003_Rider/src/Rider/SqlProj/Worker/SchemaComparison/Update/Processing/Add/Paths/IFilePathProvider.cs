/*
 * Names a file layout and returns a model element's file path under that layout.
 */
using Microsoft.Data.Tools.Schema.SchemaModel;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths;

internal interface IFilePathProvider
{
  public string Layout { get; }

  public string GetPath(IModelElement modelElement);
}
