/*
 * Makes a clickable hidden object that counts once per level. Start parses the level number from
 * the config and picks the meta resource whose name, with resourceName removed, equals that
 * number. If the level already holds that resource, the object destroys itself. A click counts
 * only while the level is started, not complete and not paused. It adds one to the resource,
 * spawns particles, raises HiddenObjectFoundHandler with the persistent count, adds 10 Money, then
 * destroys the object.
 */
using Level;
using Profile;
using Belmera.Common.Profiles;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MetaObject : MonoBehaviour
{
    public static Action<int> HiddenObjectFoundHandler;
    [SerializeField]
    private string resourceName;
    private Resource objectResource;
    [SerializeField]
    private List<Resource> metaResources;
    private Belmera.Game.LevelObject.LevelObject levelObject;

    private int levelNum;
    [SerializeField]
    private GameObject particles;

    private void OnMouseDown()
    {
        if (!Belmera.Game.Level.Level.Instance.Started)
        {
            return;
        }

        if (Belmera.Game.Level.Level.Instance.Complete)
        {
            return;
        }

        if (Belmera.Game.Level.Level.Instance.Paused)
        {
            return;
        }

        ResourceValue rv = new ResourceValue();
        rv.Resource = objectResource;
        rv.Count = 1;

       
        Belmera.Game.Level.Level.Instance.ModifyResourceCount(rv);

        if(particles)
        {
            Instantiate(particles, transform.position, Quaternion.identity);
        }

        CleopatraPlayerProfile profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();
        // Reads the stored count for resourceName from the profile, and passes it to the handler.
        int count = profile.GetPersistentResourcesCount(resourceName);

        HiddenObjectFoundHandler.Invoke(count);

        int money = (int)profile.GetPersistentResourceCount("Money");
        // Money is truncated to int before adding, so 25.5 is saved as 35.
        profile.SavePersistentResourceCount("Money", money + 10);

        Destroy(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        levelNum = int.Parse((Belmera.Game.Level.Level.Instance.LevelConfig as CleopatraLevelConfig).LevelNum);
        int resourceLevelNum = 0;
        foreach (Resource resource in metaResources)
        {
            // A resource named resourceName followed by 4 gives 4. int.Parse throws if what
            // remains is not a number.
            resourceLevelNum = int.Parse(resource.name.Replace(resourceName, string.Empty));
            if (levelNum == resourceLevelNum)
            {
                objectResource = resource;
                break;
            }
        }

        // When no resource matches the level, objectResource stays null and the object is kept.
        if (objectResource != null)
        {
            float count = Belmera.Game.Level.Level.Instance.GetResourceCount(objectResource);
            if(count > 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
