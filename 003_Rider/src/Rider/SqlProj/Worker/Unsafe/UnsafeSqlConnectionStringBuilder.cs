/*
 * Wraps a SqlConnectionStringBuilder held as a plain object. The builder's type is chosen at run
 * time: the Microsoft.Data.SqlClient type from the assembly SsdtLoader loaded, or else the
 * System.Data.SqlClient one. The static constructor resolves that type once and compiles delegates
 * for Remove, ToString, several properties and the string indexer. Every instance member forwards
 * to those delegates with the wrapped object. If any member is missing, the static constructor
 * throws and the first touch of the class fails.
 */
using System;
using System.Data.SqlClient;
using JetBrains.Annotations;
using Rider.SqlProj.Worker.Exceptions;
using Rider.SqlProj.Worker.Startup.ToolsLoading;
using Rider.SqlProj.Worker.Unsafe.Utils;

namespace Rider.SqlProj.Worker.Unsafe;

public class UnsafeSqlConnectionStringBuilder
{
  #pragma warning disable CS8618
  /// <summary>
  /// The type must be assigned first, because each later lookup reads it.
  /// </summary>
  static UnsafeSqlConnectionStringBuilder()
  {
    ourSqlConnectionStringBuilderType = FindSqlConnectionStringBuilder();
    if (ourSqlConnectionStringBuilderType == null)
      throw new SqlProjectException($"Could not find {nameof(SqlConnectionStringBuilder)}");
    
    // InstanceMethod looks members up by name, including non-public instance members. The
    // delegate's first parameter takes the wrapped object.
    ourRemove = ExpressionBuilder.InstanceMethod<Func<object, string, bool>>(ourSqlConnectionStringBuilderType, "Remove");
    ourToString = ExpressionBuilder.InstanceMethod<Func<object, string>>(ourSqlConnectionStringBuilderType, "ToString");
    ourIntegratedSecurity = ExpressionBuilder.InstanceProperty<bool>(ourSqlConnectionStringBuilderType, "IntegratedSecurity");
    ourPersistSecurityInfo = ExpressionBuilder.InstanceProperty<bool>(ourSqlConnectionStringBuilderType, "PersistSecurityInfo");
    ourDataSource = ExpressionBuilder.InstanceProperty<string>(ourSqlConnectionStringBuilderType, "DataSource");
    ourInitialCatalog = ExpressionBuilder.InstanceProperty<string>(ourSqlConnectionStringBuilderType, "InitialCatalog");
    ourUserId = ExpressionBuilder.InstanceProperty<string>(ourSqlConnectionStringBuilderType, "UserID");
    ourPassword = ExpressionBuilder.InstanceProperty<string>(ourSqlConnectionStringBuilderType, "Password");
    // Read as object, so the accessor does not depend on the property's declared type in whichever
    // assembly supplied it. The Authentication property below returns the value's ToString text.
    ourAuthentication = ExpressionBuilder.InstanceProperty<object>(ourSqlConnectionStringBuilderType, "Authentication");
    // Binds to the first property whose index parameters are exactly one string. Its get and set
    // accessors become delegates that take the key and an object value.
    ourIndexer = ExpressionBuilder.Indexer<string, object>(ourSqlConnectionStringBuilderType);
  }

  public static UnsafeSqlConnectionStringBuilder Create(string connectionString)
  {
    // The only way to get an instance. Activator calls the builder's constructor that takes a
    // string, so the connection string is parsed by the chosen builder itself.
    return new UnsafeSqlConnectionStringBuilder(Activator.CreateInstance(ourSqlConnectionStringBuilderType, connectionString));
  }

  public bool Remove(string key)
  {
    return ourRemove(mySqlConnectionStringBuilder, key);
  }

  public bool IntegratedSecurity
  {
    get => ourIntegratedSecurity.Get(mySqlConnectionStringBuilder);
    set => ourIntegratedSecurity.Set(mySqlConnectionStringBuilder, value);
  }

  public bool PersistSecurityInfo
  {
    get => ourPersistSecurityInfo.Get(mySqlConnectionStringBuilder);
    set => ourPersistSecurityInfo.Set(mySqlConnectionStringBuilder, value);
  }

  public string DataSource
  {
    get => ourDataSource.Get(mySqlConnectionStringBuilder);
    set => ourDataSource.Set(mySqlConnectionStringBuilder, value);
  }

  public string InitialCatalog
  {
    get => ourInitialCatalog.Get(mySqlConnectionStringBuilder);
    set => ourInitialCatalog.Set(mySqlConnectionStringBuilder, value);
  }

  public string UserID
  {
    get => ourUserId.Get(mySqlConnectionStringBuilder);
    set => ourUserId.Set(mySqlConnectionStringBuilder, value);
  }

  public string Password
  {
    get => ourPassword.Get(mySqlConnectionStringBuilder);
    set => ourPassword.Set(mySqlConnectionStringBuilder, value);
  }

  public string Authentication => ourAuthentication.Get(mySqlConnectionStringBuilder).ToString();

  public object this[string key]
  {
    get => ourIndexer.Get(mySqlConnectionStringBuilder, key);
    set => ourIndexer.Set(mySqlConnectionStringBuilder, key, value);
  }

  public override string ToString()
  {
    return ourToString(mySqlConnectionStringBuilder);
  }

  
  [CanBeNull]
  private static Type FindSqlConnectionStringBuilder()
  {
    // Assembly.GetType returns null when the type is absent, and the null-conditional covers an
    // assembly that was not loaded. Either case falls back to the System.Data.SqlClient builder.
    return SsdtLoader.MicrosoftDataSqlClient?.GetType("Microsoft.Data.SqlClient.SqlConnectionStringBuilder") ?? typeof(SqlConnectionStringBuilder);
  }

  #pragma warning restore CS8618

  /// <summary>
  /// Private, so every instance comes from Create and wraps a builder of the resolved type.
  /// </summary>
  private UnsafeSqlConnectionStringBuilder([NotNull] object sqlConnectionStringBuilder)
  {
    mySqlConnectionStringBuilder = sqlConnectionStringBuilder;
  }

  /// <summary>
  /// The wrapped builder. All instance members read or change this one object.
  /// </summary>
  private readonly object mySqlConnectionStringBuilder;
  private static readonly Type ourSqlConnectionStringBuilderType;
  private static readonly Func<object, string, bool> ourRemove;
  private static readonly Func<object, string> ourToString;
  private static readonly InstanceProperty<bool> ourIntegratedSecurity;
  private static readonly InstanceProperty<bool> ourPersistSecurityInfo;
  private static readonly InstanceProperty<string> ourDataSource;
  private static readonly InstanceProperty<string> ourInitialCatalog;
  private static readonly InstanceProperty<string> ourUserId;
  private static readonly InstanceProperty<string> ourPassword;
  private static readonly InstanceProperty<object> ourAuthentication;
  private static readonly Indexer<string, object> ourIndexer;
}
