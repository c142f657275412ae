/*
 * Kinds of SQL project file: a plain script or an XML schema collection.
 */
namespace Rider.SqlProj.Worker.Models;

public enum RdSqlProjectFileType
{
  Script,
  XmlSchemaCollection 
}
