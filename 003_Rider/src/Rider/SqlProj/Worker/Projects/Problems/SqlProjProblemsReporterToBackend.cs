/*
 * Mirrors project problems to the backend by adding and removing each problem's RdSqlProjProblem
 * in the RdSqlProject's Problems collection. Each change is passed as a callback to
 * InvokeOrQueueIfAlive on the backend model instead of touching the collection directly.
 */
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.Problems;
using Rider.SqlProj.Worker.Rd;

namespace Rider.SqlProj.Worker.Projects.Problems
{
  internal class SqlProjProblemsReporterToBackend : ProblemsReporter<RdSqlProjProblem>
  {
    private readonly RdSqlProject myRdSqlProject;

    private readonly RdModel<SqlProjWorkerToBackendModel> mySsdtWorkerBackend;

    /// <summary>
    /// Takes only the RdSqlProject, unlike the constructor, which also needs RdModels.
    /// </summary>
    public delegate SqlProjProblemsReporterToBackend Factory(RdSqlProject rdSqlProject);
    
    public SqlProjProblemsReporterToBackend(RdModels rdModels, RdSqlProject rdSqlProject)
    {
      myRdSqlProject = rdSqlProject;
      mySsdtWorkerBackend = rdModels.Backend;
    }

    protected override void RemoveError(DataSchemaErrorInfo<RdSqlProjProblem> dataSchemaErrorInfo)
    {
      // Removal targets the same RdProblem instance that AddError added for this error info.
      mySsdtWorkerBackend.InvokeOrQueueIfAlive(() => { myRdSqlProject.Problems.Remove(dataSchemaErrorInfo.RdProblem); });
    }

    protected override void AddError(DataSchemaErrorInfo<RdSqlProjProblem> dataSchemaErrorInfo)
    {
      mySsdtWorkerBackend.InvokeOrQueueIfAlive(() => { myRdSqlProject.Problems.Add(dataSchemaErrorInfo.RdProblem); });
    }
  }
}
