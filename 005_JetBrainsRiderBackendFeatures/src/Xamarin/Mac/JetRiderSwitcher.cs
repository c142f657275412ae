/*
 * Discovers the macOS code-signing certificates whose subject simple name starts with a known
 * Apple development or distribution prefix, and reads CoreFoundation strings and data into managed
 * memory. Discover(platformType) picks the two prefix lists for the platform and passes them to
 * Discover(prefixes), which returns an empty list on any OS other than macOS. Otherwise it walks
 * the certificates sorted by name, and MatchByPrefix adds one SigningIdentity for each prefix that
 * matches. One certificate can therefore appear under both types. CoreFoundationInterop copies
 * native strings and bytes into managed objects and leaves releasing each handle to the caller
 * through Release.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.HabitatDetector;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Xamarin.Mac.Interop;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Mac
{
  public class SigningIdentity
  {
    /// <summary>
    /// These iOS lists are used for every platform type other than MacOS, not only for iOS.
    /// </summary>
    private static readonly string[] ourIOSDevelopmentPrefixes =
      {"iPhone Developer", "iOS Development", "Apple Development"};

    private static readonly string[] ourIOSDistributionPrefixes =
      {"iPhone Distribution", "iOS Distribution", "Apple Distribution"};

    private static readonly string[] ourMacDevelopmentPrefixes = {"Mac Developer", "Developer ID Application"};
    private static readonly string[] ourMacDistributionPrefixes = {"3rd Party Mac Developer Application"};

    [NotNull]
    public static string[] GetPredefinedPrefixes([NotNull] IProject project, SigningIdentityType type)
    {
      var applePlatformType = project.GetApplePlatformType();
      // A project with no Apple platform type gets an empty array, so discovery with these
      // prefixes finds no identities.
      if (applePlatformType == null)
        return EmptyArray<string>.Instance;
      return GetPredefinedPrefixes(applePlatformType.Value, type);
    }

    [NotNull]
    public static string[] GetPredefinedPrefixes(ApplePlatformType platformType, SigningIdentityType type)
    {
      // For example, Development with MacOS returns ourMacDevelopmentPrefixes, and Development
      // with any other platform type returns ourIOSDevelopmentPrefixes.
      switch (type)
      {
        case SigningIdentityType.Development:
          if (platformType == ApplePlatformType.MacOS)
            return ourMacDevelopmentPrefixes;
          return ourIOSDevelopmentPrefixes;
        case SigningIdentityType.Distribution:
          if (platformType == ApplePlatformType.MacOS)
            return ourMacDistributionPrefixes;
          return ourIOSDistributionPrefixes;
        default:
          throw new ArgumentOutOfRangeException(nameof(type), type, null);
      }
    }

    [NotNull]
    public string Id { get; }

    [NotNull]
    public string Presentation { get; }

    [CanBeNull]
    public X509Certificate2
      Certificate
    {
      get;
    }

    public SigningIdentityType Type { get; }

    public SigningIdentity([NotNull] string id, [NotNull] string presentation,
                           [CanBeNull] X509Certificate2 certificate, SigningIdentityType type)
    {
      Id = id;
      Presentation = presentation;
      Type = type;
      Certificate = certificate;
    }

    public static IReadOnlyList<SigningIdentity> Discover(ApplePlatformType platformType)
    {
      return Discover(GetPredefinedPrefixes(platformType, SigningIdentityType.Development),
                      GetPredefinedPrefixes(platformType, SigningIdentityType.Distribution));
    }

    public static IReadOnlyList<SigningIdentity> Discover([NotNull] string[] developmentPrefixes,
                                                          [NotNull] string[] distributionPrefixes)
    {
      var result = new List<SigningIdentity>();

      // Returning before the native Security calls keeps other operating systems from loading
      // macOS frameworks.
      if (PlatformUtil.RuntimePlatform != JetPlatform.MacOsX)
        return result;

      // Sorting by simple name orders the result by name; for a single certificate, its
      // development entries come before its distribution entries.
      foreach (var certificate in SecurityInterop.FindNamedSigningCertificates().OrderBy(GetName))
      {
        MatchByPrefix(result, certificate, developmentPrefixes, SigningIdentityType.Development);
        MatchByPrefix(result, certificate, distributionPrefixes, SigningIdentityType.Distribution);
      }

      return result;
    }

    private static void MatchByPrefix([NotNull] List<SigningIdentity> result,
                                      [NotNull] X509Certificate2 certificate,
                                      [NotNull] string[] prefixes,
                                      SigningIdentityType signingIdentityType)
    {
      var name = GetName(certificate);

      foreach (var prefix in prefixes)
      {
        // The prefix must be followed by ": " and compared ordinally, so "Apple Development: X"
        // matches "Apple Development" but "Apple DevelopmentX" does not; a name matching several
        // prefixes adds several identities.
        if (name.StartsWith(prefix + ": ", StringComparison.Ordinal))
          result.Add(new SigningIdentity(name, name.NON_LOCALIZABLE(), certificate, signingIdentityType));
      }
    }

    [NotNull]
    private static string GetName(X509Certificate2 certificate)
    {
      // The false argument reads the subject's name, not the issuer's.
      return certificate.GetNameInfo(X509NameType.SimpleName, false);
    }

    public override string ToString()
    {
      return Id;
    }
  }
}

namespace JetBrains.Rider.Backend.Features.Xamarin.Mac.Interop
{
  /// <summary>
  /// The fields are pointer-sized and in this order so the struct can be passed by value to
  /// CoreFoundation functions that take a range.
  /// </summary>
  public struct CFRange : IEquatable<CFRange>
  {
    public readonly IntPtr Location;
    public readonly IntPtr Length;

    public CFRange(IntPtr location, IntPtr length)
    {
      Location = location;
      Length = length;
    }

    /// <summary>
    /// Builds a range that starts at offset zero and spans length units.
    /// </summary>
    public CFRange(long length)
    {
      Location = IntPtr.Zero;
      Length = new IntPtr(length);
    }

    public bool Equals(CFRange other)
    {
      return Location.Equals(other.Location) && Length.Equals(other.Length);
    }

    public override bool Equals(object obj)
    {
      return obj is CFRange range && Equals(range);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        return (Location.GetHashCode() * 397) ^ Length.GetHashCode();
      }
    }
  }

  public static class CoreFoundationInterop
  {
    private const string CoreFoundation = "/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation";

    [DllImport(CoreFoundation)]
    private static extern void CFDataGetBytes(IntPtr data, CFRange range, IntPtr buffer);

    [DllImport(CoreFoundation)]
    private static extern IntPtr CFDataGetLength(IntPtr data);

    [DllImport(CoreFoundation)]
    private static extern void CFRelease(IntPtr cfRef);

    [DllImport(CoreFoundation, CharSet = CharSet.Unicode)]
    private static extern IntPtr CFStringGetLength(IntPtr handle);

    [DllImport(CoreFoundation, CharSet = CharSet.Unicode)]
    private static extern IntPtr CFStringGetCharactersPtr(IntPtr handle);

    [DllImport(CoreFoundation, CharSet = CharSet.Unicode)]
    private static extern IntPtr CFStringGetCharacters(IntPtr handle, CFRange range, IntPtr buffer);

    [CanBeNull]
    public static string GetString(IntPtr handle)
    {
      if (handle == IntPtr.Zero)
        return null;

      unsafe
      {
        // The length counts UTF-16 code units, which is also the char count for the managed
        // string.
        var length = (int) CFStringGetLength(handle);

        // This call may return zero when the string's characters are not stored contiguously as
        // UTF-16, which is why the copying fallback below exists.
        var pCh = CFStringGetCharactersPtr(handle);
        var tempPtr = IntPtr.Zero;
        if (pCh == IntPtr.Zero)
        {
          // No direct pointer available, copy into a buffer of 2 bytes per character
          var cfRange = new CFRange(IntPtr.Zero, new IntPtr(length));
          tempPtr = Marshal.AllocCoTaskMem(length*2);
          CFStringGetCharacters(handle, cfRange, tempPtr);
          pCh = tempPtr;
        }

        // The string constructor copies the characters, so the temporary buffer can be freed right
        // after; the handle itself is not released here.
        var str = new string((char*) pCh, 0, length);
        if (tempPtr != IntPtr.Zero)
          Marshal.FreeCoTaskMem(tempPtr);
        return str;
      }
    }

    [CanBeNull]
    public static byte[] DataGetBytes(IntPtr handle)
    {
      if (handle == IntPtr.Zero)
        return null;

      var length = (long) CFDataGetLength(handle);
      // Zero-length data gives null rather than an empty array, and lengths above int.MaxValue
      // give null because a managed array cannot hold them.
      if (length < 1 || length > int.MaxValue)
        return null;

      var bytes = new byte[length];
      unsafe
      {
        // Pinning keeps the garbage collector from moving the array while the native call writes
        // into it.
        fixed (byte* pBytes = bytes)
        {
          CFDataGetBytes(handle, new CFRange(length), new IntPtr(pBytes));
        }
      }

      return bytes;
    }

    public static void Release(IntPtr handle)
    {
      // A zero handle is ignored; each non-zero handle should be passed here only once, since
      // CFRelease drops one reference per call.
      if (handle == IntPtr.Zero)
        return;

      CFRelease(handle);
    }
  }
}
