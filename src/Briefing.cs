/*
 * Fills and opens the level briefing window. After a 1.5 s real-time wait, Start reads the level
 * config and passes each win condition to the goal slot with the same index. It then sets the
 * title and developer time and shows both the window and the black backdrop. Closing adds one unit
 * of briefingResource to the level, raises BriefingCloseHandler, and then runs the base close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MegaraComics;
using Belmera.Common.Localization;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
public class Briefing : Window
{
    [SerializeField] private TextMeshProUGUI title;
    [SerializeField] private BriefingGoal[] goals;
    [SerializeField] private BriefingDevTime briefingDevTime;
    [SerializeField] private Resource briefingResource;

    public static Action BriefingCloseHandler;

    private IEnumerator Start()
    {
        yield return new WaitForSecondsRealtime(1.5f);
        var config = SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig as Level.CleopatraLevelConfig;
        var goalsArray = config.WinConditions.ToArray();
        for (int i = 0; i < goalsArray.Length; i++)
        {
            // Goal slots are matched by index, so the goals array needs at least as many entries
            // as the config has win conditions.
            goals[i].Show(goalsArray[i]);
        }
        title.SetText(SceneSingleton<LocalizationManager>.Instance.GetString("level") + " " +
                      config.LevelNum);
        briefingDevTime.Show(config.DeveloperTime);
        Show();
        SceneSingleton<BlackRect>.Instance.Show();
    }

    public override void Close()
    {
        var briefingResourceValue = new ResourceValue();
        briefingResourceValue.Resource = briefingResource;
        briefingResourceValue.Count = 1;
        SceneSingleton<Belmera.Game.Level.Level>.Instance.ModifyResourceCount(briefingResourceValue);

        BriefingCloseHandler?.Invoke();
        base.Close();
    }
}
