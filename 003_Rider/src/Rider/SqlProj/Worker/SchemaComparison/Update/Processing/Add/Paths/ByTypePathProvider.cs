/*
 * Places elements in per-type folders chosen by FoldersManager, and returns only the folder's name
 * for this layout.
 */
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders.Manager;
using JetBrains.Annotations;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths
{
    [UsedImplicitly]
    internal class ByTypePathProvider(FoldersManager foldersManager) : IFilePathProvider
    {
        private readonly FoldersManager myFoldersManager = foldersManager;

        public string Layout => "BySchemaType";

        public string GetPath(IModelElement modelElement)
        {
            return myFoldersManager.GetFolderFor(modelElement)?.Name ?? string.Empty;
        }

        /// <summary>
        /// Returns the folder object itself, or null when the manager assigns none.
        /// BySchemaAndTypePathProvider needs this to read CanBeUnderSchemaFolder, which GetPath
        /// discards.
        /// </summary>
        public IFileStructureFolder GetFolder(IModelElement modelElement)
        {
            return myFoldersManager.GetFolderFor(modelElement);
        }
    }
}
