/*
 * Drives a scripted tutorial on the meta screen. It runs only when nothing is equipped, the
 * "tutorial" count is positive and Stars cover firstItem's price; it swaps the tutorial canvas in
 * for the regular one. Start waits two frames, forces the dialog open and enters step 1. NextStep
 * then moves one step at a time, showing that step's arrow and setting which buttons and panels
 * are usable. Step 8 restores the regular canvas.
 */
using System.Collections;
using System.Linq;
using Profile;
using Belmera.Common.Events;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;
using UnityEngine.UI;

public class TutorialInMeta : MonoBehaviour
{
    [SerializeField] private GameObject[] arrows;

    [SerializeField] private Button buyButton;
    [SerializeField] private GameObject upgradeButton;
    [SerializeField] private GameObject convertButton;

    [SerializeField] private Image nextDialogButton;

    [SerializeField] private GameObject regularCanvas, tutorialCanvas;

    [SerializeField] private GameObject abilitiesPlate;

    [SerializeField] private GameObject shopList;

    [SerializeField] private EquipItem firstItem;

    private int currentStep;

    private bool isActive;
    
    private void Awake()
    {
        var profile = ProfileManager.Instance.GetActiveProfile<CleopatraPlayerProfile>();
        
        
        // All three conditions must hold; otherwise the regular canvas stays up and Start exits at
        // once.
        isActive = profile.Equip.Count() == 0 && profile.GetPersistentResourceCount("tutorial") > 0 && (int)profile.GetPersistentResourceCount("Stars") >= firstItem.Price;
        
        regularCanvas.SetActive(!isActive);
        tutorialCanvas.SetActive(isActive);
    }

    private IEnumerator Start()
    {
        if (!isActive)
        {
            yield break;
        }

        yield return null;
        yield return null;

        FindObjectOfType<Level.Dialogs.DialogsUI>().ForceShow();
        currentStep = 0;
        // currentStep 0 matches the default argument, so this call enters step 1.
        NextStep();
        
        EventManager.Instance.AddEventListener<Level.Dialogs.DialogEvent>(OnDialogEvent);
    }

    public void NextStep(int num = 0)
    {
        // NextStep(n) advances only from step n to n+1. Example: at step 2, NextStep(1) is ignored
        // and NextStep(2) moves to 3.
        if (num != currentStep)
        {
            return;
        }

        currentStep++;

        foreach (var obj in arrows)
        {
            obj.SetActive(false);
        }

        // Step k lights arrows[k-1]; steps beyond the arrow count show no arrow.
        if (currentStep <= arrows.Count())
        {
            arrows[currentStep - 1].SetActive(true);
        }

        Debug.Log(currentStep);

        if (currentStep > 1)
        {
            FindObjectOfType<Level.Dialogs.DialogsUI>().Hide();
        }

        // Buying is allowed only on step 1.
        buyButton.interactable = currentStep == 1;

        // The dialog's continue button takes clicks only on steps 2, 3, 6 and 7.
        nextDialogButton.raycastTarget = currentStep == 2 || currentStep == 3 || currentStep == 6 || currentStep == 7;

        abilitiesPlate.SetActive(currentStep >= 3);
        shopList.SetActive(currentStep >= 4);

        // Only step 7 puts the convert button in place of the upgrade button.
        upgradeButton.SetActive(currentStep != 7);
        convertButton.SetActive(currentStep == 7);

        // Any step from 8 on ends the tutorial view, even though no arrows or buttons are reset
        // here.
        if (currentStep >= 8)
        {
            regularCanvas.SetActive(true);
            tutorialCanvas.SetActive(false);
            Debug.Log("End tutorial");
        }

        
    }

    private void OnDialogEvent(Level.Dialogs.DialogEvent obj)
    {
    }

    private void OnDisable()
    {
        EventManager.Instance?.RemoveEventListener<Level.Dialogs.DialogEvent>(OnDialogEvent);
    }
}
