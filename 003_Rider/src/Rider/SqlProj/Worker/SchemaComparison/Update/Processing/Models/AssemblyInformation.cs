/*
 * Immutable record of one SQL assembly's name, owner, permission set, contents text and
 * visibility, with a check for whether it carries enough to be used.
 */
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models
{
    internal readonly struct AssemblyInformation
    {
        public AssemblyInformation(
            string sqlAssemblyName, 
            string assemblyOwner, 
            PermissionSetOption permissionSet, 
            string assemblyContents,
            bool isVisible)
        {
            SqlAssemblyName = sqlAssemblyName;
            AssemblyOwner = assemblyOwner;
            PermissionSet = permissionSet;
            AssemblyContents = assemblyContents;
            IsVisible = isVisible;
        }

        public string SqlAssemblyName { get; }
        public string AssemblyOwner { get; }
        public PermissionSetOption PermissionSet { get; }
        public string AssemblyContents { get; }
        public bool IsVisible { get; }

        /// <summary>
        /// Only the name and the contents are checked, and a whitespace-only value counts as
        /// missing; owner, permission set and visibility may hold anything.
        /// </summary>
        public bool IsValid() => 
            !string.IsNullOrWhiteSpace(SqlAssemblyName) && !string.IsNullOrWhiteSpace(AssemblyContents);
    }
}
