using System.IO;
using System.Text.Json;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Belmera.Common.Profiles
{
    /// <summary>
    /// What every player profile has: the name it is saved under.
    /// </summary>
    public class PlayerProfile
    {
        public string PlayerName { get; set; }
    }

    /// <summary>
    /// Keeps the active player profile, saved as a JSON file per player under the persistent data
    /// path.
    /// </summary>
    public class ProfileManager : SceneSingleton<ProfileManager>
    {
        [SerializeField] private string defaultPlayerName = "Player";

        private PlayerProfile activeProfile;

        /// <summary>
        /// On first use the default player's profile is loaded, or created.
        /// </summary>
        public T GetActiveProfile<T>() where T : PlayerProfile, new()
        {
            return (T)(activeProfile ??= Load<T>(defaultPlayerName));
        }

        /// <summary>
        /// Saves the active profile, then loads (or creates) the named one and makes it active.
        /// </summary>
        public void SetActiveProfile<T>(string playerName) where T : PlayerProfile, new()
        {
            Save();
            activeProfile = Load<T>(playerName);
        }

        private static string PathOf(string playerName)
        {
            return Path.Combine(Application.persistentDataPath, playerName + ".json");
        }

        private static T Load<T>(string playerName) where T : PlayerProfile, new()
        {
            var path = PathOf(playerName);
            var profile = File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path)) : new T();
            profile.PlayerName = playerName;
            return profile;
        }

        private void Save()
        {
            if (activeProfile == null)
            {
                return;
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(PathOf(activeProfile.PlayerName), JsonSerializer.Serialize(activeProfile, activeProfile.GetType()));
        }

        private void OnDestroy()
        {
            Save();
        }
    }
}
