/*
 * Declares what a problem source supplies: its error manager and a conversion of each error into a
 * frontend problem.
 */
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema;

namespace Rider.SqlProj.Worker.Problems
{
    internal interface IErrorProvider
    {
        ErrorManager ErrorManager { get; }
        RdSqlProjWorkerProblem MapToRdProblem(DataSchemaError error);
    }
}
