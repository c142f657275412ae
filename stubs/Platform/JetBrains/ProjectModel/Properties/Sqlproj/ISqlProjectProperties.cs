// Stand-in for the vendor platform's ISqlProjectProperties: the properties of a SQL project.
namespace JetBrains.ProjectModel.Properties.Sqlproj
{
  public interface ISqlProjectProperties : IProjectProperties
  {
    ISqlProjectConfiguration GetSingleSqlProjectConfiguration();

    /// <summary>The database schema provider that the project's DSP property names.</summary>
    DatabaseSchemaProvider GetSchemaProvider();
  }
}
