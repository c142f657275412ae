/*
 * Path provider for the Undefined layout. It returns an empty path for every element, so no folder
 * is added.
 */
using Microsoft.Data.Tools.Schema.SchemaModel;
using JetBrains.Annotations;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths
{
    [UsedImplicitly]
    internal class UndefinedPathProvider : IFilePathProvider
    {
        public string Layout => "Undefined";

        public string GetPath(IModelElement modelElement)
        {
            return string.Empty;
        }
    }
}
