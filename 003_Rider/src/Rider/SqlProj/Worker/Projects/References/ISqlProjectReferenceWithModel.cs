/*
 * Reference that also carries SQLCMD variable names for the server and database, plus a literal
 * database value.
 */
namespace Rider.SqlProj.Worker.Projects.References;

internal interface ISqlProjectReferenceWithModel : ISqlProjectReference
{
  string ServerSqlCmdVariable { get; }
  string DatabaseSqlCmdVariable { get; }
  string DatabaseVariableLiteralValue { get; }
}
