/*
 * Lists the two file kinds that a SQL project item can have.
 */
namespace JetBrains.Rider.Model.BackendToSqlProjWorkerModel;

public enum RdSqlProjectFileType
{
  SqlScript,
  XmlSchemaCollection 
}
