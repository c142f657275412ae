// Stand-in for the vendor platform's DatabaseSchemaProvider: the schema provider that a SQL
// project's DSP property names (Microsoft.Data.Tools.Schema.Sql.Sql<Name>DatabaseSchemaProvider),
// by its name and the platform it stands for.
using System;

namespace JetBrains.ProjectModel.Properties.Sqlproj
{
  public sealed class DatabaseSchemaProvider
  {
    private const string Prefix = "Microsoft.Data.Tools.Schema.Sql.Sql";
    private const string Suffix = "DatabaseSchemaProvider";

    private DatabaseSchemaProvider(string name, SqlPlatforms platforms)
    {
      Name = name;
      Platforms = platforms;
    }

    /// <summary>The provider's name between Sql and DatabaseSchemaProvider: 160, AzureV12, Dw.</summary>
    public string Name { get; }
    public SqlPlatforms Platforms { get; }

    /// <summary>The provider of a DSP value; an unknown platform where the value names none.</summary>
    public static DatabaseSchemaProvider Parse(string dsp)
    {
      var name = dsp != null && dsp.StartsWith(Prefix, StringComparison.Ordinal) && dsp.EndsWith(Suffix, StringComparison.Ordinal)
        ? dsp.Substring(Prefix.Length, dsp.Length - Prefix.Length - Suffix.Length)
        : "";
      var platforms = name switch
      {
        "AzureV12" => SqlPlatforms.Azure,
        "Dw" => SqlPlatforms.Synapse,
        "Serverless" => SqlPlatforms.SynapseServerless,
        "DwUnified" => SqlPlatforms.FabricDw,
        "DbFabric" => SqlPlatforms.Fabric,
        _ => Enum.TryParse<SqlPlatforms>("Sql" + name, out var version) && int.TryParse(name, out _) ? version : SqlPlatforms.Unknown
      };
      return new DatabaseSchemaProvider(name, platforms);
    }

    public override string ToString() => Name;
  }
}
