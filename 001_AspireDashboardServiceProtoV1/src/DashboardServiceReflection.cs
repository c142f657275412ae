#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Aspire.DashboardService.Proto.V1 {

  /// <summary>Holder for reflection information generated from dashboard/dashboard_service.proto</summary>
  public static class DashboardServiceReflection {

    #region Descriptor
    /// <summary>File descriptor for dashboard/dashboard_service.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The getter returns the field that the static constructor filled. The runtime runs that
      // constructor before the first access, so callers never see an unset value. If construction
      // threw, each access raises TypeInitializationException instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// This field is written only by the static constructor. The runtime runs a type initializer
    /// once, under its own lock, so concurrent first readers need no further synchronization here.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Order matters inside this constructor. Reading StructReflection.Descriptor and
    /// TimestampReflection.Descriptor runs those types' initializers first, so their descriptors
    /// exist before this one links to them. Reading each message type's Parser likewise runs that
    /// message type's static initialization while this descriptor is still being built.
    /// </summary>
    static DashboardServiceReflection() {
      // The concatenated chunks form one base64 text, which decodes to the serialized descriptor.
      // Editing a chunk by hand can make the text invalid base64, and Convert.FromBase64String
      // then throws FormatException. The decoded content must also still agree with the type lists
      // passed below, or building the descriptor fails.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiFEYXNoYm9hcmQvZGFzaGJvYXJkX3NlcnZpY2UucHJvdG8SCWFzcGlyZS52",
            "MRocZ29vZ2xlL3Byb3RvYnVmL3N0cnVjdC5wcm90bxofZ29vZ2xlL3Byb3Rv",
            "YnVmL3RpbWVzdGFtcC5wcm90byIfCh1BcHBsaWNhdGlvbkluZm9ybWF0aW9u",
            "UmVxdWVzdCI6Ch5BcHBsaWNhdGlvbkluZm9ybWF0aW9uUmVzcG9uc2USGAoQ",
            "YXBwbGljYXRpb25fbmFtZRgBIAEoCSKbAwoPUmVzb3VyY2VDb21tYW5kEgwK",
            "BG5hbWUYASABKAkSFAoMZGlzcGxheV9uYW1lGAIgASgJEiEKFGNvbmZpcm1h",
            "dGlvbl9tZXNzYWdlGAMgASgJSACIAQESLgoJcGFyYW1ldGVyGAQgASgLMhYu",
            "Z29vZ2xlLnByb3RvYnVmLlZhbHVlSAGIAQESFgoOaXNfaGlnaGxpZ2h0ZWQY",
            "BSABKAgSFgoJaWNvbl9uYW1lGAYgASgJSAKIAQESMQoMaWNvbl92YXJpYW50",
            "GAcgASgOMhYuYXNwaXJlLnYxLkljb25WYXJpYW50SAOIAQESIAoTZGlzcGxh",
            "eV9kZXNjcmlwdGlvbhgIIAEoCUgEiAEBEi4KBXN0YXRlGAkgASgOMh8uYXNw",
            "aXJlLnYxLlJlc291cmNlQ29tbWFuZFN0YXRlQhcKFV9jb25maXJtYXRpb25f",
            "bWVzc2FnZUIMCgpfcGFyYW1ldGVyQgwKCl9pY29uX25hbWVCDwoNX2ljb25f",
            "dmFyaWFudEIWChRfZGlzcGxheV9kZXNjcmlwdGlvbiKaAQoWUmVzb3VyY2VD",
            "b21tYW5kUmVxdWVzdBIUCgxjb21tYW5kX25hbWUYASABKAkSFQoNcmVzb3Vy",
            "Y2VfbmFtZRgCIAEoCRIVCg1yZXNvdXJjZV90eXBlGAMgASgJEi4KCXBhcmFt",
            "ZXRlchgEIAEoCzIWLmdvb2dsZS5wcm90b2J1Zi5WYWx1ZUgAiAEBQgwKCl9w",
            "YXJhbWV0ZXIifQoXUmVzb3VyY2VDb21tYW5kUmVzcG9uc2USNAoEa2luZBgB",
            "IAEoDjImLmFzcGlyZS52MS5SZXNvdXJjZUNvbW1hbmRSZXNwb25zZUtpbmQS",
            "GgoNZXJyb3JfbWVzc2FnZRgCIAEoCUgAiAEBQhAKDl9lcnJvcl9tZXNzYWdl",
            "In0KDFJlc291cmNlVHlwZRITCgt1bmlxdWVfbmFtZRgBIAEoCRIZCgxkaXNw",
            "bGF5X25hbWUYAiABKAlIAIgBARIsCghjb21tYW5kcxgDIAMoCzIaLmFzcGly",
            "ZS52MS5SZXNvdXJjZUNvbW1hbmRCDwoNX2Rpc3BsYXlfbmFtZSJXChNFbnZp",
            "cm9ubWVudFZhcmlhYmxlEgwKBG5hbWUYASABKAkSEgoFdmFsdWUYAiABKAlI",
            "AIgBARIUCgxpc19mcm9tX3NwZWMYAyABKAhCCAoGX3ZhbHVlIqwBCgNVcmwS",
            "GgoNZW5kcG9pbnRfbmFtZRgBIAEoCUgAiAEBEhAKCGZ1bGxfdXJsGAIgASgJ",
            "EhMKC2lzX2ludGVybmFsGAMgASgIEhMKC2lzX2luYWN0aXZlGAQgASgIEjsK",
            "EmRpc3BsYXlfcHJvcGVydGllcxgFIAEoCzIfLmFzcGlyZS52MS5VcmxEaXNw",
            "bGF5UHJvcGVydGllc0IQCg5fZW5kcG9pbnRfbmFtZSJAChRVcmxEaXNwbGF5",
            "UHJvcGVydGllcxISCgpzb3J0X29yZGVyGAEgASgFEhQKDGRpc3BsYXlfbmFt",
            "ZRgCIAEoCSJSCgZWb2x1bWUSDgoGc291cmNlGAEgASgJEg4KBnRhcmdldBgC",
            "IAEoCRISCgptb3VudF90eXBlGAMgASgJEhQKDGlzX3JlYWRfb25seRgEIAEo",
            "CCLCAQoMSGVhbHRoUmVwb3J0EiwKBnN0YXR1cxgBIAEoDjIXLmFzcGlyZS52",
            "MS5IZWFsdGhTdGF0dXNIAIgBARILCgNrZXkYAiABKAkSEwoLZGVzY3JpcHRp",
            "b24YAyABKAkSEQoJZXhjZXB0aW9uGAQgASgJEjQKC2xhc3RfcnVuX2F0GAUg",
            "ASgLMhouZ29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcEgBiAEBQgkKB19zdGF0",
            "dXNCDgoMX2xhc3RfcnVuX2F0IjsKFFJlc291cmNlUmVsYXRpb25zaGlwEhUK",
            "DXJlc291cmNlX25hbWUYASABKAkSDAoEdHlwZRgCIAEoCSKfAQoQUmVzb3Vy",
            "Y2VQcm9wZXJ0eRIMCgRuYW1lGAEgASgJEhkKDGRpc3BsYXlfbmFtZRgCIAEo",
            "CUgAiAEBEiUKBXZhbHVlGAMgASgLMhYuZ29vZ2xlLnByb3RvYnVmLlZhbHVl",
            "EhkKDGlzX3NlbnNpdGl2ZRgEIAEoCEgBiAEBQg8KDV9kaXNwbGF5X25hbWVC",
            "DwoNX2lzX3NlbnNpdGl2ZSLfBgoIUmVzb3VyY2USDAoEbmFtZRgBIAEoCRIV",
            "Cg1yZXNvdXJjZV90eXBlGAIgASgJEhQKDGRpc3BsYXlfbmFtZRgDIAEoCRIL",
            "CgN1aWQYBCABKAkSEgoFc3RhdGUYBSABKAlIAIgBARIzCgpjcmVhdGVkX2F0",
            "GAYgASgLMhouZ29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcEgBiAEBEjMKC2Vu",
            "dmlyb25tZW50GAcgAygLMh4uYXNwaXJlLnYxLkVudmlyb25tZW50VmFyaWFi",
            "bGUSLAoIY29tbWFuZHMYCyADKAsyGi5hc3BpcmUudjEuUmVzb3VyY2VDb21t",
            "YW5kEi8KCnByb3BlcnRpZXMYDCADKAsyGy5hc3BpcmUudjEuUmVzb3VyY2VQ",
            "cm9wZXJ0eRIcCgR1cmxzGA0gAygLMg4uYXNwaXJlLnYxLlVybBIYCgtzdGF0",
            "ZV9zdHlsZRgOIAEoCUgCiAEBEiIKB3ZvbHVtZXMYDyADKAsyES5hc3BpcmUu",
            "djEuVm9sdW1lEi8KDmhlYWx0aF9yZXBvcnRzGBEgAygLMhcuYXNwaXJlLnYx",
            "LkhlYWx0aFJlcG9ydBIzCgpzdGFydGVkX2F0GBIgASgLMhouZ29vZ2xlLnBy",
            "b3RvYnVmLlRpbWVzdGFtcEgDiAEBEjMKCnN0b3BwZWRfYXQYEyABKAsyGi5n",
            "b29nbGUucHJvdG9idWYuVGltZXN0YW1wSASIAQESNgoNcmVsYXRpb25zaGlw",
            "cxgUIAMoCzIfLmFzcGlyZS52MS5SZXNvdXJjZVJlbGF0aW9uc2hpcBIRCglp",
            "c19oaWRkZW4YFSABKAgSIwobc3VwcG9ydHNfZGV0YWlsZWRfdGVsZW1ldHJ5",
            "GBYgASgIEhYKCWljb25fbmFtZRgXIAEoCUgFiAEBEjEKDGljb25fdmFyaWFu",
            "dBgYIAEoDjIWLmFzcGlyZS52MS5JY29uVmFyaWFudEgGiAEBQggKBl9zdGF0",
            "ZUINCgtfY3JlYXRlZF9hdEIOCgxfc3RhdGVfc3R5bGVCDQoLX3N0YXJ0ZWRf",
            "YXRCDQoLX3N0b3BwZWRfYXRCDAoKX2ljb25fbmFtZUIPCg1faWNvbl92YXJp",
            "YW50SgQICBAJSgQICRAKSgQIChALSgQIEBARIm4KE0luaXRpYWxSZXNvdXJj",
            "ZURhdGESJgoJcmVzb3VyY2VzGAEgAygLMhMuYXNwaXJlLnYxLlJlc291cmNl",
            "Ei8KDnJlc291cmNlX3R5cGVzGAIgAygLMhcuYXNwaXJlLnYxLlJlc291cmNl",
            "VHlwZSJAChBSZXNvdXJjZURlbGV0aW9uEhUKDXJlc291cmNlX25hbWUYASAB",
            "KAkSFQoNcmVzb3VyY2VfdHlwZRgCIAEoCSJ0ChRXYXRjaFJlc291cmNlc0No",
            "YW5nZRItCgZkZWxldGUYASABKAsyGy5hc3BpcmUudjEuUmVzb3VyY2VEZWxl",
            "dGlvbkgAEiUKBnVwc2VydBgCIAEoCzITLmFzcGlyZS52MS5SZXNvdXJjZUgA",
            "QgYKBGtpbmQiRwoVV2F0Y2hSZXNvdXJjZXNDaGFuZ2VzEi4KBXZhbHVlGAEg",
            "AygLMh8uYXNwaXJlLnYxLldhdGNoUmVzb3VyY2VzQ2hhbmdlIkMKFVdhdGNo",
            "UmVzb3VyY2VzUmVxdWVzdBIZCgxpc19yZWNvbm5lY3QYASABKAhIAIgBAUIP",
            "Cg1faXNfcmVjb25uZWN0IosBChRXYXRjaFJlc291cmNlc1VwZGF0ZRI2Cgxp",
            "bml0aWFsX2RhdGEYASABKAsyHi5hc3BpcmUudjEuSW5pdGlhbFJlc291cmNl",
            "RGF0YUgAEjMKB2NoYW5nZXMYAiABKAsyIC5hc3BpcmUudjEuV2F0Y2hSZXNv",
            "dXJjZXNDaGFuZ2VzSABCBgoEa2luZCJbCg5Db25zb2xlTG9nTGluZRIMCgR0",
            "ZXh0GAEgASgJEhcKCmlzX3N0ZF9lcnIYAiABKAhIAIgBARITCgtsaW5lX251",
            "bWJlchgDIAEoBUINCgtfaXNfc3RkX2VyciJRCh9XYXRjaFJlc291cmNlQ29u",
            "c29sZUxvZ3NSZXF1ZXN0EhUKDXJlc291cmNlX25hbWUYASABKAkSFwoPc3Vw",
            "cHJlc3NfZm9sbG93GAIgASgIIk4KHldhdGNoUmVzb3VyY2VDb25zb2xlTG9n",
            "c1VwZGF0ZRIsCglsb2dfbGluZXMYASADKAsyGS5hc3BpcmUudjEuQ29uc29s",
            "ZUxvZ0xpbmUi2AIKHldhdGNoSW50ZXJhY3Rpb25zUmVxdWVzdFVwZGF0ZRIW",
            "Cg5pbnRlcmFjdGlvbl9pZBgBIAEoBRIyCghjb21wbGV0ZRgCIAEoCzIeLmFz",
            "cGlyZS52MS5JbnRlcmFjdGlvbkNvbXBsZXRlSAASNwoLbWVzc2FnZV9ib3gY",
            "AyABKAsyIC5hc3BpcmUudjEuSW50ZXJhY3Rpb25NZXNzYWdlQm94SAASOwoN",
            "aW5wdXRzX2RpYWxvZxgEIAEoCzIiLmFzcGlyZS52MS5JbnRlcmFjdGlvbklu",
            "cHV0c0RpYWxvZ0gAEjoKDG5vdGlmaWNhdGlvbhgFIAEoCzIiLmFzcGlyZS52",
            "MS5JbnRlcmFjdGlvbk5vdGlmaWNhdGlvbkgAEhwKD3Jlc3BvbnNlX3VwZGF0",
            "ZRgGIAEoCEgBiAEBQgYKBGtpbmRCEgoQX3Jlc3BvbnNlX3VwZGF0ZSLZAwof",
            "V2F0Y2hJbnRlcmFjdGlvbnNSZXNwb25zZVVwZGF0ZRIWCg5pbnRlcmFjdGlv",
            "bl9pZBgBIAEoBRINCgV0aXRsZRgCIAEoCRIPCgdtZXNzYWdlGAMgASgJEhsK",
            "E3ByaW1hcnlfYnV0dG9uX3RleHQYBCABKAkSHQoVc2Vjb25kYXJ5X2J1dHRv",
            "bl90ZXh0GAUgASgJEh0KFXNob3dfc2Vjb25kYXJ5X2J1dHRvbhgGIAEoCBIU",
            "CgxzaG93X2Rpc21pc3MYByABKAgSHwoXZW5hYmxlX21lc3NhZ2VfbWFya2Rv",
            "d24YCCABKAgSMgoIY29tcGxldGUYECABKAsyHi5hc3BpcmUudjEuSW50ZXJh",
            "Y3Rpb25Db21wbGV0ZUgAEjcKC21lc3NhZ2VfYm94GBEgASgLMiAuYXNwaXJl",
            "LnYxLkludGVyYWN0aW9uTWVzc2FnZUJveEgAEjsKDWlucHV0c19kaWFsb2cY",
            "EiABKAsyIi5hc3BpcmUudjEuSW50ZXJhY3Rpb25JbnB1dHNEaWFsb2dIABI6",
            "Cgxub3RpZmljYXRpb24YEyABKAsyIi5hc3BpcmUudjEuSW50ZXJhY3Rpb25O",
            "b3RpZmljYXRpb25IAEIGCgRraW5kIhUKE0ludGVyYWN0aW9uQ29tcGxldGUi",
            "YQoVSW50ZXJhY3Rpb25NZXNzYWdlQm94EigKBmludGVudBgBIAEoDjIYLmFz",
            "cGlyZS52MS5NZXNzYWdlSW50ZW50EhMKBnJlc3VsdBgCIAEoCEgAiAEBQgkK",
            "B19yZXN1bHQiiAEKF0ludGVyYWN0aW9uTm90aWZpY2F0aW9uEigKBmludGVu",
            "dBgBIAEoDjIYLmFzcGlyZS52MS5NZXNzYWdlSW50ZW50EhMKBnJlc3VsdBgC",
            "IAEoCEgAiAEBEhEKCWxpbmtfdGV4dBgDIAEoCRIQCghsaW5rX3VybBgEIAEo",
            "CUIJCgdfcmVzdWx0IksKF0ludGVyYWN0aW9uSW5wdXRzRGlhbG9nEjAKC2lu",
            "cHV0X2l0ZW1zGAEgAygLMhsuYXNwaXJlLnYxLkludGVyYWN0aW9uSW5wdXQi",
            "wwMKEEludGVyYWN0aW9uSW5wdXQSDQoFbGFiZWwYASABKAkSEwoLcGxhY2Vo",
            "b2xkZXIYAiABKAkSKAoKaW5wdXRfdHlwZRgDIAEoDjIULmFzcGlyZS52MS5J",
            "bnB1dFR5cGUSEAoIcmVxdWlyZWQYBCABKAgSOQoHb3B0aW9ucxgFIAMoCzIo",
            "LmFzcGlyZS52MS5JbnRlcmFjdGlvbklucHV0Lk9wdGlvbnNFbnRyeRINCgV2",
            "YWx1ZRgGIAEoCRIZChF2YWxpZGF0aW9uX2Vycm9ycxgHIAMoCRITCgtkZXNj",
            "cmlwdGlvbhgIIAEoCRIjChtlbmFibGVfZGVzY3JpcHRpb25fbWFya2Rvd24Y",
            "CSABKAgSEgoKbWF4X2xlbmd0aBgKIAEoBRIbChNhbGxvd19jdXN0b21fY2hv",
            "aWNlGAsgASgIEg8KB2xvYWRpbmcYDCABKAgSHgoWdXBkYXRlX3N0YXRlX29u",
            "X2NoYW5nZRgNIAEoCBIMCgRuYW1lGA4gASgJEhAKCGRpc2FibGVkGA8gASgI",
            "Gi4KDE9wdGlvbnNFbnRyeRILCgNrZXkYASABKAkSDQoFdmFsdWUYAiABKAk6",
            "AjgBKkAKC0ljb25WYXJpYW50EhgKFElDT05fVkFSSUFOVF9SRUdVTEFSEAAS",
            "FwoTSUNPTl9WQVJJQU5UX0ZJTExFRBABKoIBChRSZXNvdXJjZUNvbW1hbmRT",
            "dGF0ZRIiCh5SRVNPVVJDRV9DT01NQU5EX1NUQVRFX0VOQUJMRUQQABIjCh9S",
            "RVNPVVJDRV9DT01NQU5EX1NUQVRFX0RJU0FCTEVEEAESIQodUkVTT1VSQ0Vf",
            "Q09NTUFORF9TVEFURV9ISURERU4QAirSAQobUmVzb3VyY2VDb21tYW5kUmVz",
            "cG9uc2VLaW5kEiwKKFJFU09VUkNFX0NPTU1BTkRfUkVTUE9OU0VfS0lORF9V",
            "TkRFRklORUQQABIsCihSRVNPVVJDRV9DT01NQU5EX1JFU1BPTlNFX0tJTkRf",
            "U1VDQ0VFREVEEAESKQolUkVTT1VSQ0VfQ09NTUFORF9SRVNQT05TRV9LSU5E",
            "X0ZBSUxFRBACEiwKKFJFU09VUkNFX0NPTU1BTkRfUkVTUE9OU0VfS0lORF9D",
            "QU5DRUxMRUQQAypiCgxIZWFsdGhTdGF0dXMSGQoVSEVBTFRIX1NUQVRVU19I",
            "RUFMVEhZEAASGwoXSEVBTFRIX1NUQVRVU19VTkhFQUxUSFkQARIaChZIRUFM",
            "VEhfU1RBVFVTX0RFR1JBREVEEAIquwEKDU1lc3NhZ2VJbnRlbnQSFwoTTUVT",
            "U0FHRV9JTlRFTlRfTk9ORRAAEhoKFk1FU1NBR0VfSU5URU5UX1NVQ0NFU1MQ",
            "ARIaChZNRVNTQUdFX0lOVEVOVF9XQVJOSU5HEAISGAoUTUVTU0FHRV9JTlRF",
            "TlRfRVJST1IQAxIeChpNRVNTQUdFX0lOVEVOVF9JTkZPUk1BVElPThAEEh8K",
            "G01FU1NBR0VfSU5URU5UX0NPTkZJUk1BVElPThAFKp4BCglJbnB1dFR5cGUS",
            "GgoWSU5QVVRfVFlQRV9VTlNQRUNJRklFRBAAEhMKD0lOUFVUX1RZUEVfVEVY",
            "VBABEhoKFklOUFVUX1RZUEVfU0VDUkVUX1RFWFQQAhIVChFJTlBVVF9UWVBF",
            "X0NIT0lDRRADEhYKEklOUFVUX1RZUEVfQk9PTEVBThAEEhUKEUlOUFVUX1RZ",
            "UEVfTlVNQkVSEAUyoQQKEERhc2hib2FyZFNlcnZpY2UScAoZR2V0QXBwbGlj",
            "YXRpb25JbmZvcm1hdGlvbhIoLmFzcGlyZS52MS5BcHBsaWNhdGlvbkluZm9y",
            "bWF0aW9uUmVxdWVzdBopLmFzcGlyZS52MS5BcHBsaWNhdGlvbkluZm9ybWF0",
            "aW9uUmVzcG9uc2USVQoOV2F0Y2hSZXNvdXJjZXMSIC5hc3BpcmUudjEuV2F0",
            "Y2hSZXNvdXJjZXNSZXF1ZXN0Gh8uYXNwaXJlLnYxLldhdGNoUmVzb3VyY2Vz",
            "VXBkYXRlMAEScwoYV2F0Y2hSZXNvdXJjZUNvbnNvbGVMb2dzEiouYXNwaXJl",
            "LnYxLldhdGNoUmVzb3VyY2VDb25zb2xlTG9nc1JlcXVlc3QaKS5hc3BpcmUu",
            "djEuV2F0Y2hSZXNvdXJjZUNvbnNvbGVMb2dzVXBkYXRlMAESXwoWRXhlY3V0",
            "ZVJlc291cmNlQ29tbWFuZBIhLmFzcGlyZS52MS5SZXNvdXJjZUNvbW1hbmRS",
            "ZXF1ZXN0GiIuYXNwaXJlLnYxLlJlc291cmNlQ29tbWFuZFJlc3BvbnNlEm4K",
            "EVdhdGNoSW50ZXJhY3Rpb25zEikuYXNwaXJlLnYxLldhdGNoSW50ZXJhY3Rp",
            "b25zUmVxdWVzdFVwZGF0ZRoqLmFzcGlyZS52MS5XYXRjaEludGVyYWN0aW9u",
            "c1Jlc3BvbnNlVXBkYXRlKAEwAUIjqgIgQXNwaXJlLkRhc2hib2FyZFNlcnZp",
            "Y2UuUHJvdG8uVjFiBnByb3RvMw=="));
      // FromGeneratedCode takes the bytes, then the dependency descriptors that the payload's
      // imports are resolved against, then the CLR binding tree. In that tree, the six enum types
      // and the message entries are matched to the payload's declarations by position, so
      // reordering either list mis-binds types. Each message entry gives its type, parser,
      // property names in field order, oneof names, and nested info. Oneof names include those for
      // optional fields: ResourceCommand has five of its nine properties with presence.
      // WatchResourcesChange has the real oneof Kind over Delete and Upsert. InteractionInput's
      // single null nested entry stands for its Options map entry, which needs no CLR type.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.StructReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Aspire.DashboardService.Proto.V1.IconVariant), typeof(global::Aspire.DashboardService.Proto.V1.ResourceCommandState), typeof(global::Aspire.DashboardService.Proto.V1.ResourceCommandResponseKind), typeof(global::Aspire.DashboardService.Proto.V1.HealthStatus), typeof(global::Aspire.DashboardService.Proto.V1.MessageIntent), typeof(global::Aspire.DashboardService.Proto.V1.InputType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.ApplicationInformationRequest), global::Aspire.DashboardService.Proto.V1.ApplicationInformationRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.ApplicationInformationResponse), global::Aspire.DashboardService.Proto.V1.ApplicationInformationResponse.Parser, new[]{ "ApplicationName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.ResourceCommand), global::Aspire.DashboardService.Proto.V1.ResourceCommand.Parser, new[]{ "Name", "DisplayName", "ConfirmationMessage", "Parameter", "IsHighlighted", "IconName", "IconVariant", "DisplayDescription", "State" }, new[]{ "ConfirmationMessage", "Parameter", "IconName", "IconVariant", "DisplayDescription" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.ResourceCommandRequest), global::Aspire.DashboardService.Proto.V1.ResourceCommandRequest.Parser, new[]{ "CommandName", "ResourceName", "ResourceType", "Parameter" }, new[]{ "Parameter" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.ResourceCommandResponse), global::Aspire.DashboardService.Proto.V1.ResourceCommandResponse.Parser, new[]{ "Kind", "ErrorMessage" }, new[]{ "ErrorMessage" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.ResourceType), global::Aspire.DashboardService.Proto.V1.ResourceType.Parser, new[]{ "UniqueName", "DisplayName", "Commands" }, new[]{ "DisplayName" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.EnvironmentVariable), global::Aspire.DashboardService.Proto.V1.EnvironmentVariable.Parser, new[]{ "Name", "Value", "IsFromSpec" }, new[]{ "Value" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.Url), global::Aspire.DashboardService.Proto.V1.Url.Parser, new[]{ "EndpointName", "FullUrl", "IsInternal", "IsInactive", "DisplayProperties" }, new[]{ "EndpointName" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.UrlDisplayProperties), global::Aspire.DashboardService.Proto.V1.UrlDisplayProperties.Parser, new[]{ "SortOrder", "DisplayName" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.Volume), global::Aspire.DashboardService.Proto.V1.Volume.Parser, new[]{ "Source", "Target", "MountType", "IsReadOnly" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.HealthReport), global::Aspire.DashboardService.Proto.V1.HealthReport.Parser, new[]{ "Status", "Key", "Description", "Exception", "LastRunAt" }, new[]{ "Status", "LastRunAt" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.ResourceRelationship), global::Aspire.DashboardService.Proto.V1.ResourceRelationship.Parser, new[]{ "ResourceName", "Type" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.ResourceProperty), global::Aspire.DashboardService.Proto.V1.ResourceProperty.Parser, new[]{ "Name", "DisplayName", "Value", "IsSensitive" }, new[]{ "DisplayName", "IsSensitive" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.Resource), global::Aspire.DashboardService.Proto.V1.Resource.Parser, new[]{ "Name", "ResourceType", "DisplayName", "Uid", "State", "CreatedAt", "Environment", "Commands", "Properties", "Urls", "StateStyle", "Volumes", "HealthReports", "StartedAt", "StoppedAt", "Relationships", "IsHidden", "SupportsDetailedTelemetry", "IconName", "IconVariant" }, new[]{ "State", "CreatedAt", "StateStyle", "StartedAt", "StoppedAt", "IconName", "IconVariant" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.InitialResourceData), global::Aspire.DashboardService.Proto.V1.InitialResourceData.Parser, new[]{ "Resources", "ResourceTypes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.ResourceDeletion), global::Aspire.DashboardService.Proto.V1.ResourceDeletion.Parser, new[]{ "ResourceName", "ResourceType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.WatchResourcesChange), global::Aspire.DashboardService.Proto.V1.WatchResourcesChange.Parser, new[]{ "Delete", "Upsert" }, new[]{ "Kind" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.WatchResourcesChanges), global::Aspire.DashboardService.Proto.V1.WatchResourcesChanges.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.WatchResourcesRequest), global::Aspire.DashboardService.Proto.V1.WatchResourcesRequest.Parser, new[]{ "IsReconnect" }, new[]{ "IsReconnect" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.WatchResourcesUpdate), global::Aspire.DashboardService.Proto.V1.WatchResourcesUpdate.Parser, new[]{ "InitialData", "Changes" }, new[]{ "Kind" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.ConsoleLogLine), global::Aspire.DashboardService.Proto.V1.ConsoleLogLine.Parser, new[]{ "Text", "IsStdErr", "LineNumber" }, new[]{ "IsStdErr" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.WatchResourceConsoleLogsRequest), global::Aspire.DashboardService.Proto.V1.WatchResourceConsoleLogsRequest.Parser, new[]{ "ResourceName", "SuppressFollow" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.WatchResourceConsoleLogsUpdate), global::Aspire.DashboardService.Proto.V1.WatchResourceConsoleLogsUpdate.Parser, new[]{ "LogLines" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.WatchInteractionsRequestUpdate), global::Aspire.DashboardService.Proto.V1.WatchInteractionsRequestUpdate.Parser, new[]{ "InteractionId", "Complete", "MessageBox", "InputsDialog", "Notification", "ResponseUpdate" }, new[]{ "Kind", "ResponseUpdate" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.WatchInteractionsResponseUpdate), global::Aspire.DashboardService.Proto.V1.WatchInteractionsResponseUpdate.Parser, new[]{ "InteractionId", "Title", "Message", "PrimaryButtonText", "SecondaryButtonText", "ShowSecondaryButton", "ShowDismiss", "EnableMessageMarkdown", "Complete", "MessageBox", "InputsDialog", "Notification" }, new[]{ "Kind" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.InteractionComplete), global::Aspire.DashboardService.Proto.V1.InteractionComplete.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.InteractionMessageBox), global::Aspire.DashboardService.Proto.V1.InteractionMessageBox.Parser, new[]{ "Intent", "Result" }, new[]{ "Result" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.InteractionNotification), global::Aspire.DashboardService.Proto.V1.InteractionNotification.Parser, new[]{ "Intent", "Result", "LinkText", "LinkUrl" }, new[]{ "Result" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.InteractionInputsDialog), global::Aspire.DashboardService.Proto.V1.InteractionInputsDialog.Parser, new[]{ "InputItems" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Aspire.DashboardService.Proto.V1.InteractionInput), global::Aspire.DashboardService.Proto.V1.InteractionInput.Parser, new[]{ "Label", "Placeholder", "InputType", "Required", "Options", "Value", "ValidationErrors", "Description", "EnableDescriptionMarkdown", "MaxLength", "AllowCustomChoice", "Loading", "UpdateStateOnChange", "Name", "Disabled" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, })
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
