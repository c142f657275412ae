/*
 * Produces the object-creation scripts for a single diff entry of a schema comparison. The script
 * service is resolved once from the model's schema provider extensions. Each GetScripts call
 * builds a new context from the model's current comparison result, collation comparer and options.
 */
using Microsoft.Data.Tools.Schema.Sql.Compare.Schema;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;

namespace Rider.SqlProj.Worker.SchemaComparison.ScriptsGeneration;

public class DiffEntryScriptGenerator
{
  private readonly SchemaCompareDataModel myModel;
  private readonly SchemaCompareScriptService myScriptService;

  public DiffEntryScriptGenerator(SchemaCompareDataModel model)
  {
    myModel = model;
    myScriptService = model.DatabaseSchemaProvider.ExtensionManager
      .GetSingleExtension<SchemaCompareScriptService>()
      .Instantiate();
  }

  public ObjectCreationScripts GetScripts(SchemaDiffEntry diffEntry)
  {
    var context = SchemaCompareScriptContext.Create(
      myScriptService,
      myModel.ComparisonResult,
      myModel.ConfiguredModelCollationComparer,
      SchemaCompareGroupingGenerator.TopLevelElementClasses,
      myModel.Options);
    return diffEntry.GetScripts(context);
  }
}
