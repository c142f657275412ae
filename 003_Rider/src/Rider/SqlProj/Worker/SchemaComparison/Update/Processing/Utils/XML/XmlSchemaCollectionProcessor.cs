/*
 * Turns XML schema collection elements into project changes in the processing state. Adding
 * scripts the element and parses the script with the target model's parser. It then extracts the
 * name, schema and definition through the info retriever and registers an add-or-update change
 * with an .xsd path in the element's folder. Removing needs only the element's name and schema.
 * Each successful change is logged on the context.
 */
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes;
using System.IO;
using Microsoft.Data.Tools.Schema.ScriptDom.Sql;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Utilities.Sql.Common;
using static Rider.SqlProj.Worker.Extensions.SsdtExt;
using Microsoft.Data.Tools.Sql.DesignServices;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils.XML
{
  internal class XmlSchemaCollectionProcessor
  {
    private readonly XmlSchemaCollectionInfoRetriever myXMLSchemaCollectionInfoRetriever;

    public XmlSchemaCollectionProcessor(XmlSchemaCollectionInfoRetriever xmlSchemaCollectionInfoRetriever)
    {
      myXMLSchemaCollectionInfoRetriever = xmlSchemaCollectionInfoRetriever;
    }

    public bool AddXmlSchemaCollection(ProjectUpdateContext context, ProcessingState processingState, SqlXmlSchemaCollection element)
    {
      string script = context.ScriptGenerator.Generate(element);
      TSqlFragment tSqlFragment = CreateParser(context).Parse(new StringReader(script), out var errors);
      // Any parse error rejects the element with reason Error, leaving the processing state
      // untouched.
      if (errors != null && errors.Count > 0)
      {
        context.LogElementRejected(element, ElementRejectedReason.Error);
        return false;
      }

      XmlSchemaCollectionInformation? xmlSchemaCollectionInformation = myXMLSchemaCollectionInfoRetriever.RetrieveInfoFromScript(tSqlFragment);
      // Missing information, or information that fails IsValid, is rejected as NotSuitable.
      if (xmlSchemaCollectionInformation == null || !xmlSchemaCollectionInformation.Value.IsValid())
      {
        context.LogElementRejected(element, ElementRejectedReason.NotSuitable);
        return false;
      }

      XmlSchemaCollectionInformation value = xmlSchemaCollectionInformation.Value;
      AddOrUpdateXmlSchemaCollection change = processingState.AddOrUpdateXmlSchemaCollection(value.Name, value.Schema, value.Definition, CreatePathForXmlSchemaCollection(context, element, value));
      context.LogProjectChange(element, change);
      return true;
    }

    public bool RemoveXmlSchemaCollection(ProjectUpdateContext context, ProcessingState processingState, SqlXmlSchemaCollection element)
    {
      (string name, string schema)? nameAndSchema = element.GetNameAndSchema();
      // Without a name and schema there is nothing to remove, so the method returns false without
      // logging a rejection.
      if (!nameAndSchema.HasValue)
      {
        return false;
      }

      RemoveXmlSchemaCollection change = processingState.RemoveXmlSchemaCollection(nameAndSchema.Value.name, nameAndSchema.Value.schema);
      context.LogProjectChange(element, change);
      return true;
    }

    private static TSqlParser CreateParser(ProjectUpdateContext context)
    {
      return ((DataSchemaModel)context.Target).DatabaseSchemaProvider.GetServiceConstructor<TSqlParserConstructor>().ConstructService();
    }

    private static string CreatePathForXmlSchemaCollection(ProjectUpdateContext context, IModelElement element, XmlSchemaCollectionInformation collectionInfo)
    {
      string path = context.GetPath(element);
      // The file name is the collection name plus .xsd, with characters that are illegal on NTFS
      // replaced. For example, a collection named Orders becomes Orders.xsd inside the element's
      // folder.
      string fileName = SqlFileUtils.ReplaceIllegalNtfsCharacters(collectionInfo.Name + ".xsd", false, true);
      return System.IO.Path.Combine(path, fileName);
    }
  }
}
