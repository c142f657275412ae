/*
 * Reports true when the WEBSITE_SITE_NAME environment variable holds any non-whitespace text;
 * unset or blank gives false.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Debugger.Common.Utils
{
  public static class EnvironmentUtils
  {
    [Pure]
    public static bool RunningInAzureAppService() =>
      !StringUtil.IsNullOrWhitespace(Environment.GetEnvironmentVariable("WEBSITE_SITE_NAME"));
  }
}
