/*
 * Dump file formats that are told apart, with Unknown covering anything else.
 */
namespace JetBrains.Rider.Backend.Features.Debugger.DumpHelp;

public enum DumpFormatType {
  Dmp,
  Diagsession,
  Unknown
}
