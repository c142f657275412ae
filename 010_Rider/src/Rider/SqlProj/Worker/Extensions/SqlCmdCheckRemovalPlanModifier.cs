using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Tools.Schema.Extensibility;
using Microsoft.Data.Tools.Schema.Sql;
using Microsoft.Data.Tools.Schema.Sql.Deployment;

namespace Rider.SqlProj.Worker.Extensions;

/// <summary>
/// Removes these lines from deployment scripts:
///      if (NOT (('$(__IsSqlCmdEnabled)' = 'True')))
///    BEGIN
///    	PRINT N'SQLCMD mode must be enabled to successfully execute this script.';
///    	SET NOEXEC ON;
///    END
///
/// </summary>
[DatabaseSchemaProviderCompatibilityAttribute(typeof(SqlDatabaseSchemaProvider))]
public class SqlCmdCheckRemovalPlanModifier : DeploymentPlanModifier
{
    protected override void OnExecute(DeploymentPlanContributorContext context)
    {
        var planHead = context.PlanHandle.Head.Container.List;

        // find a step with the cmd enabled check line
        var sqlCmdEnabledCheck = GetSqlCmdEnabledCheck(planHead);

        // Plans without the guard are left unchanged.
        if (sqlCmdEnabledCheck == null)
        {
            return;
        }

        // the PRINT and SET NOEXEC step follows the cmd enabled check step
        var setNoExecStep = sqlCmdEnabledCheck.Next;

        // remove both steps from the deployment plan
        planHead.Remove(sqlCmdEnabledCheck);
        // Assumes the guard is always split into exactly two adjacent steps; removing only the
        // first would leave PRINT and SET NOEXEC ON, which stops the rest of the script.
        planHead.Remove(setNoExecStep);
    }

    private static DeploymentScriptStep GetSqlCmdEnabledCheck(IEnumerable<DeploymentStep> steps)
    {
        return steps.OfType<DeploymentScriptStep>().FirstOrDefault(x => ContainsCmdEnabledCheck(x.GenerateTSQL()));
    }

    private static bool ContainsCmdEnabledCheck(IEnumerable<string> statements)
    {
        var firstStatement = statements.FirstOrDefault();
        // Only the first statement is checked, because the guard step opens with the setvar line.
        return firstStatement != null && firstStatement.Contains(":setvar __IsSqlCmdEnabled");
    }
}
