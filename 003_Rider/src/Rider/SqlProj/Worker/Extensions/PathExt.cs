/*
 * A path counts as valid when it is not blank and contains no Path.GetInvalidPathChars character;
 * existence is not checked.
 */
using System.IO;
using System.Linq;

namespace Rider.Sqlproj.Worker.Extensions;

public static class PathExt
{
    public static bool IsValidPath(this string path) =>
        !string.IsNullOrWhiteSpace(path) && Path.GetInvalidPathChars().All(c => !path.Contains(c));
}
