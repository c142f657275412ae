/*
 * Helpers for Xamarin tooling: shortening a file path for display by keeping its leading and
 * trailing components around a placeholder, finding a .jar file under a folder, and choosing a
 * temporary root folder that depends on whether the process runs under TeamCity.
 */
using System;
using JetBrains.Build.Helpers.TeamCity;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin;

public static class XamarinFilePathTools
{
  public static string ShortenPath(FileSystemPath filePath, int maxSize)
  {
    return ShortenPath(filePath.FullPath, maxSize);
  }

  public static string ShortenPath(string originPath, int maxSize, string placeHolder = "...")
  {
    int placeholderLength = placeHolder.Length;

    // Splits on any path separator, so a leading separator gives an empty first component and a
    // trailing separator gives an empty last one.
    string[] pathComponents = originPath.Split(FileSystemDefinition.SeparatorChars);

    if (originPath.Length <= maxSize) return originPath;
    // With no room for the placeholder, only the last maxSize characters are kept, and no
    // placeholder is added.
    if (maxSize <= placeholderLength) return originPath.Substring(originPath.Length - maxSize);

    int rightWordsCount = 0;
    int rightCharsCount = 0;
    int leftCharsCount = 0;
    int leftWordsCount = 0;

    bool NewWordFits(string word) =>
      rightCharsCount + leftCharsCount + placeholderLength + word.Length <= maxSize;

    bool TryAppendLeftWord()
    {
      string newWord = pathComponents[leftWordsCount];
      if(!NewWordFits(newWord))
        return false;

      leftWordsCount++;
      leftCharsCount += newWord.Length + 1;
      return true;
    }

    bool TryAppendRightWord()
    {
      string newWord = pathComponents[pathComponents.Length - rightWordsCount - 1];
      if(!NewWordFits(newWord))
        return false;

      rightWordsCount++;
      rightCharsCount += newWord.Length + 1;
      return true;
    }

    // Takes the last component, plus any empty ones after it, so a trailing separator never leaves
    // the right side without a name; each component also counts one character for its separator.
    while (rightWordsCount < pathComponents.Length)
    {
      string rightWord = pathComponents[pathComponents.Length - rightWordsCount - 1];
      rightWordsCount++;
      rightCharsCount += rightWord.Length + 1;
      if (!rightWord.Equals(string.Empty))
        break;
    }


    // If the last component alone leaves no room, the tail of the path follows the placeholder,
    // for exactly maxSize characters in all.
    if (rightCharsCount >= maxSize - placeholderLength)
    {
      string result = originPath.Substring(originPath.Length - maxSize + placeholderLength);
      return placeHolder + result;
    }

    // An empty first component means a rooted path, and counting it as one left character keeps
    // the leading separator.
    if (pathComponents[0].Length == 0)
    {
      leftWordsCount++;
      leftCharsCount++;
    }
    // Takes up to two left components while right components keep fitting, then gives any space
    // left to more left components. For example, "/a/bb/ccc/dddd" with maxSize 11 keeps "/a/" and
    // "/dddd" and returns "/a/.../dddd".
    while (rightWordsCount + leftWordsCount < pathComponents.Length)
    {
      if (leftWordsCount < 2)
      {
        TryAppendLeftWord();
      }

      if (!TryAppendRightWord())
        break;

    }

    while (rightWordsCount + leftWordsCount < pathComponents.Length)
    {
      if (!TryAppendLeftWord())
        break;
    }

    return originPath.Substring(0, leftCharsCount) + placeHolder + originPath.Substring(originPath.Length - rightCharsCount);
  }

  public static FileSystemPath SearchForJarFileRecursively(FileSystemPath path)
  {
    // Returns the first .jar file found at any depth below path.
    return path.GetChildFiles("*.jar", PathSearchFlags.RecurseIntoSubdirectories).FirstNotNull();
  }

  public static FileSystemPath GetTempRoot()
  {
    // Under TeamCity, the running build's persistent cache folder is used instead of the company
    // temp folder.
    if (!TeamCityProperties.GetIsRunningInTeamCity())
      return CompanySpecificFolderLocations.TempFolder;

    var teamCityProperties = TeamCityProperties.CreateFromRunningTeamCity();
    return teamCityProperties.GetPersistentCacheFolder();
  }
}
