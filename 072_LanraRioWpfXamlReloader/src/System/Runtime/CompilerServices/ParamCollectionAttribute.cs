namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Attribute used to mark params collection parameters.
    /// </summary>
    internal sealed class ParamCollectionAttribute : Attribute
    {
        /// <summary>
        /// Declared locally so the compiler can use it on .NET Framework 4.5.
        /// </summary>
        public ParamCollectionAttribute()
        {
        }
    }
}
