/*
 * Describes a live database as one side of a schema comparison. It holds the connection string as
 * rebuilt by SqlConnectionStringBuilder and the database name, which is also the display name. Two
 * participants are equal when they have the same type, connection string and database name.
 */
using System;
using System.Data.Common;
using JetBrains.Annotations;
using Microsoft.Data.SqlClient;
using Rider.Sqlproj.Worker.Services;

namespace Rider.Sqlproj.Worker.SchemaCompare.Participants;

[UsedImplicitly]
public class DatabaseSchemaCompareParticipant : SchemaCompareParticipant
{
  public string ConnectionString { get; }
  public string DatabaseName { get; }
  public override string Name => DatabaseName;
  
  public DatabaseSchemaCompareParticipant([NotNull] ConnectionStringForDacFx connectionString,
                                          string? databaseName = null)
  {
    var sqlConnectionStringBuilder = new SqlConnectionStringBuilder(connectionString.AsString());
    
    // A non-blank databaseName overrides any Initial Catalog in the string. For example, Initial
    // Catalog=A with databaseName B gives DatabaseName B.
    if (!string.IsNullOrWhiteSpace(databaseName))
      sqlConnectionStringBuilder.InitialCatalog = databaseName!;
    
    ConnectionString = sqlConnectionStringBuilder.ConnectionString;
    // With no catalog from either source, the name falls back to master, while ConnectionString
    // still has no catalog.
    DatabaseName = string.IsNullOrWhiteSpace(sqlConnectionStringBuilder.InitialCatalog) ? "master" : sqlConnectionStringBuilder.InitialCatalog;
  }

  public DatabaseSchemaCompareParticipant([NotNull] string connectionString,
                                          string? databaseName = null)
    : this(new ConnectionStringForDacFx(connectionString), databaseName)
  {
  }
  
  protected bool Equals(DatabaseSchemaCompareParticipant other) => ConnectionString == other.ConnectionString && DatabaseName == other.DatabaseName;
  public override bool Equals(object? obj)
  {
    if (ReferenceEquals(null, obj)) return false;
    if (ReferenceEquals(this, obj)) return true;
    if (obj.GetType() != GetType()) return false;
    return Equals((DatabaseSchemaCompareParticipant)obj);
  }
  public override int GetHashCode() => HashCode.Combine(ConnectionString, DatabaseName);
}
