/*
 * Wraps a full path compared without regard to letter case. Parse rejects null, empty or
 * whitespace input and resolves relative paths against the current directory through
 * Path.GetFullPath. Directory moves up one level and gives null at a root.
 */
namespace Rider.Sqlproj.Worker.Utils;

public class FileSystemPath
{
    public string FullPath { get; }

    private FileSystemPath(string path)
    {
        FullPath = path;
    }

    public static FileSystemPath Parse(string path)
    {
        if (string.IsNullOrWhiteSpace(path))
            throw new ArgumentException("Path cannot be null or empty.", nameof(path));

        return new FileSystemPath(Path.GetFullPath(path));
    }

    public string NameWithoutExtension => Path.GetFileNameWithoutExtension(FullPath);

    public FileSystemPath? Directory
    {
        get
        {
            var directory = Path.GetDirectoryName(FullPath);
            // The private constructor is used because the parent of a full path is already
            // absolute.
            return directory != null ? new FileSystemPath(directory) : null;
        }
    }

    public override string ToString() => FullPath;

    public static implicit operator string(FileSystemPath path) => path.FullPath;

    public override bool Equals(object? obj)
    {
        // Ordinal ignore-case matching, as in GetHashCode, so C:\A and c:\a are equal and hash
        // alike.
        return obj is FileSystemPath other && string.Equals(FullPath, other.FullPath, StringComparison.OrdinalIgnoreCase);
    }

    public override int GetHashCode()
    {
        return StringComparer.OrdinalIgnoreCase.GetHashCode(FullPath);
    }
}
