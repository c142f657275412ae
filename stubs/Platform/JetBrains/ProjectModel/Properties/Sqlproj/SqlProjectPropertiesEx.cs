// Stand-in for the vendor platform's helpers of the properties of SQL projects.
namespace JetBrains.ProjectModel.Properties.Sqlproj
{
  public static class SqlProjectPropertiesEx
  {
    /// <summary>The properties of a SQL project; null for another project.</summary>
    public static ISqlProjectProperties AsSqlProjectProperties(this IProjectProperties properties) => properties as ISqlProjectProperties;
  }
}
