/*
 * Produces CREATE script text for a model element. A script DOM generator configured for import
 * and a T-SQL script generator are both built once from the same schema provider and then reused
 * on every call.
 */
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.ScriptDom.Sql;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using ModelScriptDomUtils = Microsoft.Data.Tools.Schema.ScriptDom.Sql.ScriptDomUtils;


namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils
{
  internal class ScriptGenerator
  {
    private readonly SqlScriptDomGenerator myDomGenerator;
    private readonly SqlScriptGenerator myScriptGenerator;

    public ScriptGenerator(DatabaseSchemaProvider dsp)
    {
      myDomGenerator = ModelScriptDomUtils.CreateScriptDomGeneratorForImport(dsp);

      // Makes columns of type timestamp come out as rowversion in the generated DOM.
      myDomGenerator.ReplaceTimeStampWithRowVersionForColumn = true;

      myScriptGenerator = dsp.GetServiceConstructor<SqlScriptGeneratorConstructor>().ConstructService();
    }

    public string Generate(IModelElement modelElement)
    {
      // Always scripts the element as a Create operation, whatever kind of change is being
      // applied.
      return ModelScriptDomUtils.GenerateObjectScript(modelElement, ScriptDomOperation.Create, myDomGenerator, myScriptGenerator);
    }
  }
}
