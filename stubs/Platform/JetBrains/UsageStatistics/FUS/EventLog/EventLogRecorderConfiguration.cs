// Stand-in for the vendor platform's configuration of one event-log recorder: its salt, with which
// the values that must not leave the machine as they are get hashed.
using System;
using System.Security.Cryptography;
using System.Text;

namespace JetBrains.UsageStatistics.FUS.EventLog
{
  public class EventLogRecorderConfiguration
  {
    private readonly byte[] mySalt;

    public EventLogRecorderConfiguration(string recorderId, byte[] salt)
    {
      RecorderId = recorderId;
      mySalt = salt;
    }

    public string RecorderId { get; }

    /// <summary>The value hashed with the recorder's salt (an empty value stays empty).</summary>
    public string Anonymize(string value)
    {
      if (string.IsNullOrEmpty(value)) return value;
      using var hmac = new HMACSHA256(mySalt);
      return Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(value))).ToLowerInvariant();
    }
  }
}
