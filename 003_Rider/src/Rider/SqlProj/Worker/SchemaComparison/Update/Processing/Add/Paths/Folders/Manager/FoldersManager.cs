/*
 * Maps model element types to the folder that should hold files for that type. A lookup gives the
 * folder for an element's runtime type, or null if none is mapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Tools.Schema.SchemaModel;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Add.Paths.Folders.Manager
{
  internal class FoldersManager
  {
    private readonly IDictionary<Type, IFileStructureFolder> myTypeToFolderMap =
      new Dictionary<Type, IFileStructureFolder>();
      
    public FoldersManager(IEnumerable<IFileStructureFolder> folders)
    {
      // Only available types are mapped. If two folders list the same type, the folder enumerated
      // later replaces the earlier one.
      foreach (var folder in folders)
      foreach (var type in folder.TypesToPlaceHere.Where(x => x.IsAvailable()))
        myTypeToFolderMap[type.GetUnderlyingType()] = folder;
    }
    
    public IFileStructureFolder GetFolderFor(IModelElement element)
    {
      // The lookup matches the exact runtime type, so a subtype of a mapped type returns null.
      var type = element.GetType();
      if (!myTypeToFolderMap.ContainsKey(type))
        return null;

      return myTypeToFolderMap[type];
    }  
  }
}
