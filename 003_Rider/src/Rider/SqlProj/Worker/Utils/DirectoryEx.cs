/*
 * Recursively copies a directory tree into a target, overwriting files that already exist there.
 */
namespace Rider.Sqlproj.Worker.Utils;

internal static class DirectoryEx
{
    public static void Copy(this DirectoryInfo source, DirectoryInfo target)
    {
        Directory.CreateDirectory(target.FullName);

        foreach (FileInfo file in source.GetFiles())
        {
            file.CopyTo(Path.Combine(target.FullName, file.Name), true);
        }

        foreach (DirectoryInfo subDir in source.GetDirectories())
        {
            // CreateSubdirectory also succeeds for an existing folder, so copying into a populated
            // target merges the trees.
            DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(subDir.Name);
            Copy(subDir, nextTargetSubDir);
        }
    }
}
