/*
 * Pairs a file path with a mutable StringBuilder copy of its text and records whether the file is
 * newly created rather than existing.
 */
using System.Text;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Applying.Files
{
    internal class SchemaCompareFile
    {
        public SchemaCompareFile(string path, string contents, bool isNewFile)
        {
            Path = path;
            Contents = new StringBuilder(contents);
            IsNewFile = isNewFile;
        }

        public string Path { get; }
        public StringBuilder Contents { get; set; }
        public bool IsNewFile { get; }
    }
}
