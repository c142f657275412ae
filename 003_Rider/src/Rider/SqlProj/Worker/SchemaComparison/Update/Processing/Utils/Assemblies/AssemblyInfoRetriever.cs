/*
 * Extracts assembly details from a parsed T-SQL script. The name, owner, permission set and hex
 * contents come from the script's CREATE ASSEMBLY statement. Visibility comes from an ALTER
 * ASSEMBLY statement if the script has one. A missing permission set defaults to Safe, and missing
 * visibility defaults to true.
 */
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using Microsoft.Data.Tools.Schema.ScriptDom.Sql;
using System;
using System.Linq;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils.Assemblies
{
  internal class AssemblyInfoRetriever
  {
    public AssemblyInformation? RetrieveAssemblyInfoFromScript(TSqlFragment tSqlFragment)
    {
      CreateAssemblyStatement createAssemblyStatement = ScriptDomUtils.LocateStatement<CreateAssemblyStatement>(tSqlFragment);
      if (createAssemblyStatement == null)
      {
        // A script without a CREATE ASSEMBLY statement yields no information; the caller rejects
        // that as NotSuitable.
        return null;
      }
      string value = createAssemblyStatement.Name.Value;
      string owner = createAssemblyStatement.Owner?.Value;
      PermissionSetOption permissionSet = GetPermissionSet(createAssemblyStatement) ?? PermissionSetOption.Safe;
      string assemblyContents = GetAssemblyContents(createAssemblyStatement);
      bool valueOrDefault = GetIsVisible(ScriptDomUtils.LocateStatement<AlterAssemblyStatement>(tSqlFragment)) ?? true;
      return new AssemblyInformation(value, owner, permissionSet, assemblyContents, valueOrDefault);
    }

    private static PermissionSetOption? GetPermissionSet(CreateAssemblyStatement createAssemblyStatement)
    {
      // SingleOrDefault throws if the statement carries more than one permission set option. No
      // such option yields null, which the caller turns into Safe.
      return (createAssemblyStatement.Options.SingleOrDefault((AssemblyOption option) => option is PermissionSetAssemblyOption) as PermissionSetAssemblyOption)?.PermissionSetOption;
    }

    private static string GetAssemblyContents(CreateAssemblyStatement createAssemblyStatement)
    {
      if (createAssemblyStatement.Parameters.Count <= 0)
      {
        return null;
      }
      // Only a literal first parameter counts as the contents. No parameters, or a non-literal
      // first one, yields null.
      return createAssemblyStatement.Parameters[0] is Literal literal ? literal.Value : null;
    }

    private static bool? GetIsVisible(AlterAssemblyStatement alterAssemblyStatement)
    {
      // The options are scanned from the end, so the last ON/OFF option wins. A missing ALTER
      // statement or a missing option list yields null here.
      OptionState? optionState = ((alterAssemblyStatement?.Options?.Reverse().FirstOrDefault(option => option is OnOffAssemblyOption)) as OnOffAssemblyOption)?.OptionState;
      if (!optionState.HasValue)
      {
        return null;
      }
      // Any option state other than Off counts as visible.
      return optionState.Value != OptionState.Off;
    }
  }
}
