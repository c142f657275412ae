namespace JetBrains.Rider.Backend.Features.SafeCode.Settings {
  /// <summary>
  /// Whether a license identifier is permitted in settings values.
  /// </summary>
  public enum SpdxLicenseStatus {
    Allowed,
    Disallowed
  }
}
