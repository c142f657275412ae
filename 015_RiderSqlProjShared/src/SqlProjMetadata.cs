/*
 * Gathers metadata key names as public string constants so every caller spells each key the same
 * way. The class has no state or logic. Because the values are const, each one is compiled into
 * the code that uses it, so changing a value takes effect there only after that code is rebuilt.
 */
namespace Rider.SqlProj.Shared;

public class SqlProjMetadata
{
  public const string ServerSqlCmdVariable = "ServerSqlCmdVariable";
  public const string DatabaseSqlCmdVariable = "DatabaseSqlCmdVariable";
  public const string DatabaseVariableLiteralValue = "DatabaseVariableLiteralValue";
  public const string DefaultValue = "DefaultValue";
  public const string Value = "Value";
  public const string SqlAssemblyName = "SqlAssemblyName";
  public const string SqlAssemblySymbolsName = "SqlAssemblySymbolsName";
  public const string SqlOwnerName = "SqlOwnerName";
  public const string SqlPermissionSet = "SqlPermissionSet";
  public const string RelationalSchema = "RelationalSchema";
  /// <summary>
  /// The value spells "XML" in capitals, unlike the constant's name, so a case-sensitive search
  /// must use the value.
  /// </summary>
  public const string XmlSchemaCollectionName = "XMLSchemaCollectionName";
  public const string IsVisible = "IsVisible";
  public const string IsCheckingDataDisabled = "IsCheckingDataDisabled";
  public const string IsModelAware = "IsModelAware";
  public const string SkipCreationIfEmpty = "SkipCreationIfEmpty";
  public const string SuppressMissingDependenciesErrors = "SuppressMissingDependenciesErrors";
  public const string GenerateSqlClrDdl = "GenerateSqlClrDdl";
  public const string GenerateSqlClrSymbols = "GenerateSqlClrSymbols";
  /// <summary>
  /// Unlike its neighbours, this value is not the constant's own name.
  /// </summary>
  public const string ExtendedTSqlVerification = "ApplicationScope";

}
