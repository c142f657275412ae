/*
 * Turns an RD project model into an IProject by switching on its runtime type. SQL projects are
 * built through the injected SqlProject.Factory delegate, and non-SQL projects are constructed
 * directly as NonSqlProject.
 */
using System;
using JetBrains.Lifetimes;
using Microsoft.Data.Tools.Schema;
using Rider.SqlProj.Worker.Models;

namespace Rider.SqlProj.Worker.Projects.Factories
{
  internal class ProjectsFactory
  {
    private readonly SqlProject.Factory mySqlProjectFactory;

    public ProjectsFactory(SqlProject.Factory sqlProjectFactory)
    {
      mySqlProjectFactory = sqlProjectFactory;
    }

    public IProject CreateProject(Lifetime projectLifetime, Guid projectGuid, RdProject rdProject)
    {
      // Any other RdProject subtype throws ArgumentOutOfRangeException.
      return rdProject switch
      {
        RdSqlProject rdSqlProject => CreateSqlProject(projectLifetime, projectGuid, rdSqlProject),
        RdNonSqlProject rdNonSqlProject => CreateNonSqlProject(projectLifetime, projectGuid, rdNonSqlProject),
        _ => throw new ArgumentOutOfRangeException()
      };
    }

    private IProject CreateSqlProject(Lifetime projectLifetime, Guid projectGuid, RdSqlProject rdProject)
    {
      // The delegate takes the Guid before the lifetime, which is the reverse of CreateProject's
      // parameter order.
      return mySqlProjectFactory(projectGuid, projectLifetime, rdProject);
    }

    private IProject CreateNonSqlProject(Lifetime projectLifetime, Guid projectGuid, RdNonSqlProject rdProject)
    {
      return new NonSqlProject(projectLifetime, projectGuid, rdProject);
    }
  }
}
