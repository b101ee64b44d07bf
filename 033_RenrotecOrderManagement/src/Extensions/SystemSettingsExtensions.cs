/*
 * Reads the default web-ordering menu id from system settings. A missing or blank setting gives
 * Guid.Empty, while a malformed value makes Guid.Parse throw.
 */
using System;
using Renrotec.Common.Utils;

namespace Renrotec.OrderManagement.Extensions
{
    public static class SystemSettingsExtensions
    {
        public static Guid GetWebOrderingDefaultMenuId(this SystemSettings systemSettings)
        {
            var setting = systemSettings.GetSetting(string.Empty, "DefaultWebOrderingMenuId");
            return setting == null ? Guid.Empty : !string.IsNullOrWhiteSpace(setting.Value) ? Guid.Parse(setting.Value) : Guid.Empty;
        }
    }
}
