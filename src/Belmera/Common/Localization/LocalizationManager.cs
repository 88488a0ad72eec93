using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Belmera.Utils.Singleton;

namespace Belmera.Common.Localization
{
    /// <summary>
    /// Texts by key, from the table shipped beside the game (Localization/en.json).
    /// </summary>
    public class LocalizationManager : SceneSingleton<LocalizationManager>
    {
        private static Dictionary<string, string> table;

        /// <summary>
        /// An unknown or null key gives an empty string.
        /// </summary>
        public string GetString(string key)
        {
            table ??= JsonSerializer.Deserialize<Dictionary<string, string>>(
                File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Localization", "en.json")));
            return key != null && table.TryGetValue(key, out var text) ? text : "";
        }
    }
}
