/*
 * Checks an RD SQL project description, given an ErrorManager for its errors, and returns whether
 * the check passed.
 */
using Microsoft.Data.Tools.Schema;
using Rider.SqlProj.Worker.Models;

namespace Rider.SqlProj.Worker.Projects.Validation;

internal interface IProjectValidator
{
  bool IsValid(RdSqlProject rdSqlProject, ErrorManager errorManager);
}
