/*
 * Each press of G adds 30 of charmResource to the level and logs the new level count, cast to int.
 */
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

public class CharmCheat : MonoBehaviour
{
    [SerializeField] private Resource charmResource;
    
	void Update() 
	{
		if (Input.GetKeyDown(KeyCode.G))
		{
			SceneSingleton<Belmera.Game.Level.Level>.Instance.ModifyResourceCount(charmResource,30);
			var onLevelCharm = (int)SceneSingleton<Belmera.Game.Level.Level>.Instance.GetResourceCount(charmResource);
			Debug.Log("onLevelCharm =" + onLevelCharm);
		}
	}
}
