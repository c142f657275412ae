/*
 * Wraps an instance of the SSDT SqlTaskHost, held as a plain object and reached only through
 * reflection. The static constructor finds the type in the utilities assembly, or else the tasks
 * assembly. It then compiles one delegate or property accessor per member used, and every instance
 * member passes the wrapped host plus its arguments to the matching delegate. Create builds the
 * host with Activator from a schema provider, an error manager, an IDE-mode flag and a model file
 * name. A missing type or member makes the static constructor throw, so the first use of the class
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using JetBrains.Annotations;
using Rider.SqlProj.Worker.Exceptions;
using Rider.SqlProj.Worker.Startup.ToolsLoading;
using Rider.SqlProj.Worker.Unsafe.Utils;

namespace Rider.SqlProj.Worker.Unsafe;

public class UnsafeSqlTaskHost
{
  /// <summary>
  /// The wrapped host, set once in the private constructor. Every forwarding member uses it.
  /// </summary>
  private readonly object mySqlTaskHost;
  private static readonly Type ourSqlTaskHostType;
  private static readonly Action<object> ourBeginInitialize;
  private static readonly Action<object> ourEndInitialize;
  private static readonly Action<object> ourCreateDataSchemaModel;
  private static readonly Action<object, string, string> ourSet;
  private static readonly Func<object, IDictionary<string, object>> ourGetAllProperties;
  /// <summary>
  /// The nullable bool parameter mirrors the host method's signature. CloneDataSchemaModel passes
  /// null for it.
  /// </summary>
  private static readonly Func<object, bool?, SqlSchemaModel> ourCloneDataSchemaModel;
  private static readonly Func<object, string, string> ourGetPropertyWithDefault;
  private static readonly Func<object, DataSchemaError, bool> ourIsSuppressed;
  private static readonly Action<object, string, IDictionary<string, string>> ourUpdateFileWarningList;
  private static readonly Action<object, IList<ScriptHandle>> ourAdd;
  private static readonly Action<object, CustomSchemaData> ourAddOrUpdate;
  private static readonly Action<object, string> ourRemoveCustomSchemaData;
  /// <summary>
  /// A custom delegate type is needed because Func and Action cannot declare out parameters.
  /// </summary>
  private static readonly PartialResolveDelegate ourPartialResolve;
  private static readonly InstanceProperty<bool> ourAllowAsyncModelBuilding;
  private static readonly InstanceProperty<SqlSchemaModel> ourModel;
  private static readonly InstanceProperty<SqlModelBuilder> ourModelBuilder;
  
  #pragma warning disable CS8618
  /// <summary>
  /// The host type must be resolved before any lookup, including FindPartialResolveOrThrow, which
  /// reads the static field directly.
  /// </summary>
  static UnsafeSqlTaskHost()
  {
    ourSqlTaskHostType = FindSqlTaskHost();
    if (ourSqlTaskHostType == null)
      throw new SqlProjectException("Could not find SqlTaskHost");

    // Each lookup goes through Type.GetMethod by name, which throws if the name is overloaded.
    // PartialResolve is therefore chosen by signature further down instead.
    ourBeginInitialize = ExpressionBuilder.InstanceMethod<Action<object>>(ourSqlTaskHostType, "BeginInitialize");
    ourEndInitialize = ExpressionBuilder.InstanceMethod<Action<object>>(ourSqlTaskHostType, "EndInitialize");
    ourCreateDataSchemaModel = ExpressionBuilder.InstanceMethod<Action<object>>(ourSqlTaskHostType, "CreateDataSchemaModel");
    ourSet = ExpressionBuilder.InstanceMethod<Action<object, string, string>>(ourSqlTaskHostType, "Set");
    ourGetAllProperties = ExpressionBuilder.InstanceMethod<Func<object, IDictionary<string, object>>>(ourSqlTaskHostType, "GetAllProperties");
    ourCloneDataSchemaModel = ExpressionBuilder.InstanceMethod<Func<object, bool?, SqlSchemaModel>>(ourSqlTaskHostType, "CloneDataSchemaModel");
    ourGetPropertyWithDefault = ExpressionBuilder.InstanceMethod<Func<object, string, string>>(ourSqlTaskHostType, "GetPropertyWithDefault");
    ourIsSuppressed = ExpressionBuilder.InstanceMethod<Func<object, DataSchemaError, bool>>(ourSqlTaskHostType, "IsSuppressed");
    ourUpdateFileWarningList = ExpressionBuilder.InstanceMethod<Action<object, string, IDictionary<string, string>>>(ourSqlTaskHostType, "UpdateFileWarningList");
    ourAdd = ExpressionBuilder.InstanceMethod<Action<object, IList<ScriptHandle>>>(ourSqlTaskHostType, "Add");
    ourAddOrUpdate = ExpressionBuilder.InstanceMethod<Action<object, CustomSchemaData>>(ourSqlTaskHostType, "AddOrUpdate");
    ourRemoveCustomSchemaData = ExpressionBuilder.InstanceMethod<Action<object, string>>(ourSqlTaskHostType, "RemoveCustomSchemaData");
    // Uses the MethodInfo overload of InstanceMethod, because the method was already chosen by its
    // parameter list.
    ourPartialResolve = ExpressionBuilder.InstanceMethod<PartialResolveDelegate>(FindPartialResolveOrThrow());
    ourAllowAsyncModelBuilding = ExpressionBuilder.InstanceProperty<bool>(ourSqlTaskHostType, "AllowAsyncModelBuilding");
    ourModel = ExpressionBuilder.InstanceProperty<SqlSchemaModel>(ourSqlTaskHostType, "Model");
    ourModelBuilder = ExpressionBuilder.InstanceProperty<SqlModelBuilder>(ourSqlTaskHostType, "ModelBuilder");
  }

  public static UnsafeSqlTaskHost Create(DatabaseSchemaProvider dsp, ErrorManager errors, bool ideMode, string modelFileName)
  {
    // Activator.CreateInstance picks a public constructor that matches the runtime types of these
    // four arguments. The result is wrapped without further checks.
    return new UnsafeSqlTaskHost(Activator.CreateInstance(ourSqlTaskHostType, dsp, errors, ideMode, modelFileName));
  }

  /// <inheritdoc cref="SqlTaskHost.AllowAsyncModelBuilding" />
  public bool AllowAsyncModelBuilding
  {
    get => ourAllowAsyncModelBuilding.Get(mySqlTaskHost);
    set => ourAllowAsyncModelBuilding.Set(mySqlTaskHost, value);
  }

  /// <inheritdoc cref="SqlTaskHost.Model" />
  public SqlSchemaModel Model
  {
    get => ourModel.Get(mySqlTaskHost);
    set => ourModel.Set(mySqlTaskHost, value);
  }

  /// <inheritdoc cref="SqlTaskHost.ModelBuilder" />
  public SqlModelBuilder ModelBuilder => ourModelBuilder.Get(mySqlTaskHost);
  
  public void BeginInitialize()
  {
    ourBeginInitialize(mySqlTaskHost);
  }

  public void EndInitialize()
  {
    ourEndInitialize(mySqlTaskHost);
  }

  public void CreateDataSchemaModel()
  {
    ourCreateDataSchemaModel(mySqlTaskHost);
  }

  /// <inheritdoc cref="SqlTaskHost.GetAllProperties" />
  public IDictionary<string, object> GetAllProperties()
  {
    return ourGetAllProperties(mySqlTaskHost);
  }

  /// <inheritdoc cref="SqlTaskHost.CloneDataSchemaModel" />
  public SqlSchemaModel CloneDataSchemaModel()
  {
    // Always passes null for the host's nullable bool argument. What null means is decided inside
    // SqlTaskHost.
    return ourCloneDataSchemaModel(mySqlTaskHost, null);
  }

  /// <inheritdoc cref="SqlTaskHost.GetPropertyWithDefault" />
  public string GetPropertyWithDefault(string name)
  {
    return ourGetPropertyWithDefault(mySqlTaskHost, name);
  }

  /// <summary>
  /// The count is written by the host through the out parameter and may be null.
  /// </summary>
  public void PartialResolve(out int? elementProcessingOperationsCount)
  {
    ourPartialResolve(mySqlTaskHost, out elementProcessingOperationsCount);
  }

  /// <inheritdoc cref="SqlTaskHost.IsSuppressed" />
  public bool IsSuppressed(DataSchemaError error)
  {
    return ourIsSuppressed(mySqlTaskHost, error);
  }

  /// <inheritdoc cref="SqlTaskHost.Set" />
  public void Set(string name, string value)
  {
    ourSet(mySqlTaskHost, name, value);
  }

  /// <inheritdoc cref="SqlTaskHost.UpdateFileWarningList" />
  public void UpdateFileWarningList(string cacheId, IDictionary<string, string> itemMetadata)
  {
    ourUpdateFileWarningList(mySqlTaskHost, cacheId, itemMetadata);
  }

  /// <inheritdoc cref="SqlTaskHost.Add" />
  public void Add(IList<ScriptHandle> sourceScripts)
  {
    ourAdd(mySqlTaskHost, sourceScripts);
  }

  /// <inheritdoc cref="SqlTaskHost.AddOrUpdate" />
  public void AddOrUpdate(CustomSchemaData customSchemaData)
  {
    ourAddOrUpdate(mySqlTaskHost, customSchemaData);
  }

  /// <inheritdoc cref="SqlTaskHost.RemoveCustomSchemaData" />
  public void RemoveCustomSchemaData(string fullPathFileName)
  {
    ourRemoveCustomSchemaData(mySqlTaskHost, fullPathFileName);
  }
  
  #pragma warning restore CS8618
  
  private UnsafeSqlTaskHost([NotNull] object sqlTaskHost)
  {
    mySqlTaskHost = sqlTaskHost;
  }

  [CanBeNull]
  private static Type FindSqlTaskHost()
  {
    // Tries the utilities assembly first and then the tasks assembly, with the same full type
    // name. A null result is turned into an exception by the static constructor.
    var sqlTaskHostType = SsdtLoader.UtilitiesSqlDll?.GetType("Microsoft.Data.Tools.Schema.Sql.Build.SqlTaskHost");
    sqlTaskHostType ??= SsdtLoader.TasksSqlDll?.GetType("Microsoft.Data.Tools.Schema.Sql.Build.SqlTaskHost");
    return sqlTaskHostType;
  }
  
  private static MethodInfo FindPartialResolveOrThrow()
  {
    // Takes both public and non-public instance methods, so a non-public PartialResolve is found
    // too.
    var methods = ourSqlTaskHostType.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public  | System.Reflection.BindingFlags.NonPublic );
    foreach (var method in methods)
    {
      if (method.Name != "PartialResolve")
        continue;

      var parameters = method.GetParameters();
      // Only single-parameter overloads remain; for example PartialResolve() or a two-argument
      // version is skipped.
      if (parameters.Length != 1)
        continue;

      // MakeByRefType gives Nullable<int>&, which matches both out and ref int? parameters. A
      // plain int? parameter does not match.
      if (parameters[0].ParameterType != typeof(int?).MakeByRefType())
        continue;

      return method;
    }
    
    // Thrown while the static constructor runs, so the class can no longer be used.
    throw new SqlProjectException($"Could not find method {nameof(PartialResolve)}");
  }

  /// <summary>
  /// CreateInstanceMethod builds a lambda whose first parameter is the instance and whose other
  /// parameters copy the method's own, so this delegate lists object first and then out int?.
  /// </summary>
  private delegate void PartialResolveDelegate(object instance, out int? elementProcessingOperationsCount); 
}
