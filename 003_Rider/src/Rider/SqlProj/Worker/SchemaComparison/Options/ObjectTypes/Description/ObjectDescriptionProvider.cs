/*
 * Supplies display text for schema object types: GetSingular asks SchemaDiffGenerationHelper to
 * describe an element's class, and GetPlural uses the folder name of the first model element class
 * that implements a type. GetPlural returns null when no class implements the type, and
 * ObjectTypesOptionsManager passes that result straight into each option.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;

// MelbeTra disable RedundantCast
// MelbeTra disable SuspiciousTypeConversion.Global
#pragma warning disable 8602, 8600

namespace Rider.SqlProj.Worker.SchemaComparison.Options.ObjectTypes.Description
{
  internal class ObjectDescriptionProvider : IObjectDescriptionProvider
  {
    public string GetSingular(IModelElement element)
    {
      return SchemaDiffGenerationHelper.GetElementTypeDescription(element.GetUIServices(), element.ElementClass);
    }

    public string GetPlural(Type type, DatabaseSchemaProvider dsp)
    {
      IList<ModelElementClass> implementingElementClasses = dsp.ModelSchema.GetImplementingElementClasses(type);
      if (implementingElementClasses == null || implementingElementClasses.Count == 0)
      {
        return null;
      }
      return dsp.UserInteractionServices.GetFolderName(implementingElementClasses[0]);
    }
  }
}
