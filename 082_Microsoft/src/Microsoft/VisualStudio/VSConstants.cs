namespace Microsoft.VisualStudio {
    /// <summary>
    /// Not the full VSConstants! Just a bit.
    /// </summary>
    public class VSConstants {
        /// <summary>Maps to VSITEMID_ROOT</summary>
        public const uint VSITEMID_ROOT = unchecked((uint)(-2));

        /// <summary>
        /// Kept as an int so it compares directly against the signed HRESULT values returned by the
        /// methods here.
        /// </summary>
        public const int DISP_E_MEMBERNOTFOUND = unchecked((int)0x80020003);
    }
}
