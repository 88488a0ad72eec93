/*
 * When triggered while its level object is in checkState, this opens or closes the object based on
 * the player's resources and saves a dialog resource for the outcome.
 */
using Belmera.Game.LevelObject;
using Belmera.Game.LevelObject.Components;
using Belmera.Game.Resources;

public class Pyramid : TriggeredLevelObject
{
    [UnityEngine.SerializeField] private string checkState;
    [UnityEngine.SerializeField] private string openState;
    [UnityEngine.SerializeField] private string closeState;
    [UnityEngine.SerializeField] private Resource rightResource;
    [UnityEngine.SerializeField] private Resource wrongResource;
    [UnityEngine.SerializeField] private Resource rightDialogResource;
    [UnityEngine.SerializeField] private Resource wrongDialogResource;

    protected override void TriggeredEvent(LevelObjectEvent obj)
    {
        base.TriggeredEvent(obj);
        if (levelObject.CurrentStateName == checkState)
        {
            // Opens only with at least one rightResource and no wrongResource. Holding both or
            // neither closes it and saves wrongDialogResource.
            if (!ResourceMarket.HaveResource(wrongResource, 1) && ResourceMarket.HaveResource(rightResource, 1))
            {
                levelObject.CurrentStateName = openState;
                ResourceMarket.SaveResource(rightDialogResource, 1);
            }
            else
            {
                levelObject.CurrentStateName = closeState;
                ResourceMarket.SaveResource(wrongDialogResource, 1);
            }
        }
    }
}
