/*
 * Runs a three-step map tutorial whose step is stored in the profile under "AchievementTutorial".
 * Start waits two frames, then acts only if the "tutorial" resource is at least 1 and the meta
 * arrow is inactive; for step 0 or 1 it shows that step's arrow and dialog, locks the map and
 * focuses it when the step's condition holds. ClickOnTarget advances on a matching id, saves the
 * step and opens step 2 at once.
 */
using System.Collections;
using System.Collections.Generic;
using Profile;
using Belmera.Common.Localization;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class AchievementTutorial : MonoBehaviour
{
    [SerializeField] private List<GameObject> arrows;
    [SerializeField] private DialogWindow dialogWindow;
    [SerializeField] private QuestTable firstQuest;
    [SerializeField] private GameObject questButton;
    [SerializeField] private MetaTutorialArrowOnMap metaArrow;
    [SerializeField] private RectTransform targetForTutorialFocus;
    
    private int step;
    private CleopatraPlayerProfile profile;
    private bool isEnable;

    IEnumerator Start()
    {
        // Two frames pass before the profile and scene objects are read.
        yield return null;
        yield return null;

        profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();
        // Assigning enabled also disables this component when the tutorial resource is below 1.
        enabled = profile.GetPersistentResourceCount("tutorial") >= 1;

        if (!enabled || metaArrow.IsActive)
            yield break;

        // Step 0 needs at least one unlocked achievement in the first quest; step 1 replaces this
        // with whether the quest button is active.
        isEnable = firstQuest.GetUnlockedAchievementsCount() >= 1;

        step = (int)profile.GetPersistentResourceCount("AchievementTutorial");

        if (step == 0)
        {
            if (isEnable)
            {
                arrows[step].SetActive(true);
                dialogWindow.Show(LocalizationManager.Instance.GetString("buildings_t1"));
                
                FindObjectOfType<Map.Map>().Lock();
                FindObjectOfType<MapFocus>().FocusOn(targetForTutorialFocus);
            }
        }
        else if (step == 1)
        {
            isEnable = questButton.activeSelf;
            
            if (isEnable)
            {
                arrows[step].SetActive(true);
                dialogWindow.Show(LocalizationManager.Instance.GetString("buildings_t2"));
                
                FindObjectOfType<Map.Map>().Lock();
                FindObjectOfType<MapFocus>().FocusOn(targetForTutorialFocus);
            }
        }
    }

    public void ClickOnDialog()
    {
    }

    /// <summary>
    /// Ignores clicks for any other step or when the current step was not shown; e.g. with step 1
    /// shown, ClickOnTarget(1) saves 2 and shows arrows[2].
    /// </summary>
    public void ClickOnTarget(int id)
    {
        if(step != id || !isEnable)
            return;

        FindObjectOfType<Map.Map>().Unlock();
        arrows[step].SetActive(false);
        dialogWindow.Close();
        step++;

        profile.SavePersistentResourceCount("AchievementTutorial", step);

        // Step 2 is shown without the isEnable check and without focusing the map; arrows needs at
        // least three entries.
        if (step == 2)
        {
            arrows[step].SetActive(true);
            dialogWindow.Show(LocalizationManager.Instance.GetString("buildings_t3"));
            
            FindObjectOfType<Map.Map>().Lock();
        }
    }
}
