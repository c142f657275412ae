// Stand-in for the vendor platform's EmitCatalogTables, which writes the catalog of the loaded
// parts; only its log category is used here.
namespace JetBrains.Application.Table.Emit.V1Sync
{
  public static class EmitCatalogTables
  {
  }
}
