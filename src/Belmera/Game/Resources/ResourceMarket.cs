using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Profile;

namespace Belmera.Game.Resources
{
    /// <summary>
    /// Resource counts through the loaded level, or straight through the active profile when no
    /// level is loaded.
    /// </summary>
    public static class ResourceMarket
    {
        private static Level.Level LoadedLevel => Belmera.Game.Level.Level.Instance;

        private static CleopatraPlayerProfile PlayerProfile => ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();

        public static int GetResource(Resource resource)
        {
            return (int)(LoadedLevel ? LoadedLevel.GetResourceCount(resource) : PlayerProfile.GetPersistentResourceCount(resource.name));
        }

        public static bool HaveResource(Resource resource, int count)
        {
            return GetResource(resource) >= count;
        }

        /// <summary>
        /// Sets the count. Outside a level, listeners hear a VALUE event afterwards.
        /// </summary>
        public static void SaveResource(Resource resource, int count)
        {
            if (LoadedLevel)
            {
                LoadedLevel.ModifyResourceCount(resource, count - LoadedLevel.GetResourceCount(resource));
                return;
            }
            PlayerProfile.SavePersistentResourceCount(resource.name, count);
            EventManager.Instance?.DispatchEvent(new ResourceValueEvent(ResourceValueEventType.VALUE,
                new ResourceValue { Resource = resource, Count = count }));
        }

        /// <summary>
        /// Does nothing unless at least fromCount of the first resource are held.
        /// </summary>
        public static void Convert(Resource from, int fromCount, Resource to, int toCount)
        {
            if (!HaveResource(from, fromCount))
            {
                return;
            }
            SaveResource(from, GetResource(from) - fromCount);
            SaveResource(to, GetResource(to) + toCount);
        }
    }
}
