/*
 * Turns SQL assembly elements into assembly reference changes that are recorded in the processing
 * state and logged on the context. Add and update share one path. The element is scripted, and the
 * script is parsed with the target model's T-SQL parser. Assembly details are read from the parse
 * tree, and the hex contents are converted to bytes. The change is then registered with a DLL path
 * from the chosen path provider and a set of reference properties. Add and update differ only in
 * that provider. Drop needs no script and removes the reference by the element's simple name.
 */
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils.Assemblies.Paths;
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Tools.Schema.ScriptDom.Sql;
using Microsoft.Data.Tools.Schema.Utilities.Sql.Common;
using Microsoft.Data.Tools.Schema.Common;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils.Assemblies
{
  internal class SqlAssemblyReferenceProcessor
  {
    private readonly AssemblyInfoRetriever myAssemblyInfoRetriever;

    /// <summary>
    /// Each processor instance creates its two path providers once. Add uses the provider that
    /// makes the path unique, and update uses the one that keeps the path as built.
    /// </summary>
    private readonly AssemblyToAddPathProvider myAssemblyToAddPathProvider = new AssemblyToAddPathProvider();

    private readonly AssemblyToUpdatePathProvider myAssemblyToUpdatePathProvider = new AssemblyToUpdatePathProvider();

    public SqlAssemblyReferenceProcessor(AssemblyInfoRetriever assemblyInfoRetriever)
    {
      myAssemblyInfoRetriever = assemblyInfoRetriever;
    }

    public bool AddAssemblyReference(ProjectUpdateContext context, ProcessingState processingState,
      IModelElement element)
    {
      return AddOrUpdateAssemblyReference(context, processingState, element, myAssemblyToAddPathProvider);
    }

    public bool UpdateAssemblyReference(ProjectUpdateContext context, ProcessingState processingState,
      IModelElement element)
    {
      return AddOrUpdateAssemblyReference(context, processingState, element, myAssemblyToUpdatePathProvider);
    }

    public bool DropAssemblyReference(ProjectUpdateContext context, ProcessingState processingState,
      IModelElement element)
    {
      // The reference to remove is identified by the element's simple name, as rendered by the
      // target model's user interaction services.
      string elementName = ((DataSchemaModel) context.Target).DatabaseSchemaProvider.UserInteractionServices
        .GetElementName(element, ElementNameStyle.SimpleName);
      RemoveAssemblyReference change = processingState.RemoveAssemblyReference(elementName);
      context.LogProjectChange(element, change);
      return true;
    }

    private bool AddOrUpdateAssemblyReference(ProjectUpdateContext context, ProcessingState processingState,
      IModelElement element, AssemblyPathProvider assemblyPathProvider)
    {
      string script = context.ScriptGenerator.Generate(element);
      TSqlFragment tSqlFragment = CreateParser(context).Parse(new StringReader(script), out var errors);
      // Any parse error rejects the element with reason Error before the processing state is
      // changed.
      if (errors != null && errors.Count > 0)
      {
        context.LogElementRejected(element, ElementRejectedReason.Error);
        return false;
      }

      AssemblyInformation? assemblyInformation = myAssemblyInfoRetriever.RetrieveAssemblyInfoFromScript(tSqlFragment);
      // The element is rejected as NotSuitable when the script has no CREATE ASSEMBLY statement or
      // the extracted information fails IsValid.
      if (assemblyInformation == null || !assemblyInformation.Value.IsValid())
      {
        context.LogElementRejected(element, ElementRejectedReason.NotSuitable);
        return false;
      }

      AssemblyInformation value = assemblyInformation.Value;
      // The contents arrive as a hex string from the script's literal. Converting them to bytes
      // here lets the same bytes be stored with the change and read by the path provider for the
      // assembly name.
      byte[] assemblyContents = StringUtils.ConvertHexStringToByteArray(value.AssemblyContents);
      AddOrUpdateAssemblyReference change = processingState.AddOrUpdateAssemblyReference(value.SqlAssemblyName,
        assemblyContents, assemblyPathProvider.GetPath(assemblyContents, value, context, element),
        CreateReferenceProperties(value));
      context.LogProjectChange(element, change);
      return true;
    }

    private static TSqlParser CreateParser(ProjectUpdateContext context)
    {
      return ((DataSchemaModel) context.Target).DatabaseSchemaProvider.GetServiceConstructor<TSqlParserConstructor>().ConstructService();
    }

    private static IReadOnlyDictionary<string, string> CreateReferenceProperties(AssemblyInformation assemblyInfo)
    {
      // Every reference is marked model-aware with SQLCLR DDL generation off. The permission set
      // is stored under the property name that Translators gives for it.
      Dictionary<string, string> dictionary = new Dictionary<string, string>
      {
        {"SqlAssemblyName", assemblyInfo.SqlAssemblyName},
        {
          "IsModelAware",
          bool.TrueString
        },
        {
          "GenerateSqlClrDdl",
          bool.FalseString
        },
        {
          "SqlPermissionSet",
          Translators.ToPropertyName(assemblyInfo.PermissionSet)
        }
      };
      // The owner and IsVisible entries are added only when they differ from the defaults, that
      // is, when an owner is present or visibility is off.
      if (assemblyInfo.AssemblyOwner != null)
      {
        dictionary.Add("SqlOwnerName", assemblyInfo.AssemblyOwner);
      }
      if (!assemblyInfo.IsVisible)
      {
        dictionary.Add("IsVisible", bool.FalseString);
      }
      return dictionary;
    }
  }
}
