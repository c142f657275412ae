/*
 * Maps an assembly permission set option to its keyword text: ExternalAccess gives EXTERNAL_ACCESS
 * and Unsafe gives UNSAFE.
 */
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils
{
  public static class Translators
  {
    public static string ToPropertyName(this PermissionSetOption permissionSetOption)
    {
      // Safe and any unlisted value both fall to the discard arm.
      return permissionSetOption switch
      {
        PermissionSetOption.ExternalAccess => "EXTERNAL_ACCESS",
        PermissionSetOption.Unsafe => "UNSAFE",
        _ => "SAFE" // "SAFE" is the default permission set
      };
    }
  }
}
