/*
 * A ScriptableObject asset describing the walkthrough for one level: its number, whether it is a
 * bonus level, and a list of pages. Each page holds a list of GuideString entries. Screenshot and
 * level names are built from the number and the bonus flag, and the level name is localized again
 * on every read. Pages turn GuideString values into text through one fixed table of localization
 * keys that all pages share.
 */
using System.Collections.Generic;
using Belmera.Common.Localization;
using Belmera.Utils.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable, CreateAssetMenu(fileName = "New Guide", menuName = "Cleopatra/Guide")]
public class Guide : ScriptableObject
{
    [SerializeField] private int _lvlNumber;
    public int LvlNumber => _lvlNumber;
    [SerializeField] private bool _isBonusLvl;
    public bool IsBonusLvl => _isBonusLvl;

    /// <summary>
    /// Level 7 gives "lvl7", or "bonus_lvl7" when it is a bonus level.
    /// </summary>
    public string ScreenshotName
    {
        get
        {
            return IsBonusLvl
                ? "bonus_lvl" + LvlNumber.ToString()
                : "lvl" + LvlNumber.ToString();
        }
    }

    /// <summary>
    /// Calls LocalizationManager on each read, so a scene instance must exist. Level 3 gives the
    /// localized "level" string followed by " 3".
    /// </summary>
    public string LevelName
    {
        get
        {
            return IsBonusLvl
                ? $"{SceneSingleton<LocalizationManager>.Instance.GetString("bonus_level")} {LvlNumber}"
                : $"{SceneSingleton<LocalizationManager>.Instance.GetString("level")} {LvlNumber}";
        }
    }

    [SerializeField] private List<Page> _pages;
    public List<Page> Pages => _pages;

    [System.Serializable]
    public class Page
    {
        [SerializeField] private List<GuideString> _strings;
        public List<GuideString> Strings => _strings;
        
        /// <summary>
        /// Static and read-only, so every page uses one table. A GuideString value with no entry
        /// here makes both GetString overloads throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<GuideString, string> _dictionary = new Dictionary<GuideString, string>
        {
            {GuideString.CollectResources, "wres1"},
            {GuideString.RemoveObstacles, "wobst"},
            {GuideString.BuildProductions, "wprod"},
            {GuideString.CompleteGoals, "wgoal"},
            {GuideString.DontForgerResources, "wres2"},
            {GuideString.UpgradeBase, "wbase"},
            {GuideString.UseTorches, "wtorc"},
            {GuideString.ActivatePortal, "wport"},
            {GuideString.Trade, "wtrad"},
            {GuideString.UseLevers, "wleve"},
            {GuideString.AttackDruid, "wdrui"},
            {GuideString.UseBonuses, "wabil"},
            {GuideString.CatchGoat, "wgoat"},
            {GuideString.CollectFood, "lgf"},
            {GuideString.CollectWood, "lgw"},
            {GuideString.CollectGold, "lgg"},
            {GuideString.CollectMoreFood, "lamapgf"},
            {GuideString.CollectMoreWood, "lamapgw"},
            {GuideString.CollectMoreGold, "lamapgg"},
            {GuideString.FixFarm, "lrfm"},
            {GuideString.FixSawmill, "lrs"},
            {GuideString.UpgradeProdBuild, "lub"},
            {GuideString.ClearPathToBush, "lcptb"},
            {GuideString.ClearPathToShed, "lcpwh"},
            {GuideString.ClearPathToMine, "lcptm"},
            {GuideString.ClearPathToMarket, "lcptt"},
            {GuideString.OpenChest, "loc"},
            {GuideString.FixBridge, "lrb"},
            {GuideString.YouDontNeedThis, "lydnnt"},
            {GuideString.GetHOB, "whidd"},
            {GuideString.UpgradeCharmTo2, "wch2"},
            {GuideString.UpgradeCharmTo3, "wch3"},
            {GuideString.UpgradeCharmTo4, "wch4"},
            {GuideString.SolveMaze, "wpuz"},
            {GuideString.RepairTotem, "wtm1"},
            {GuideString.UseTotemIfNecessary, "wtm2"},
            {GuideString.UseSalonIfNecessary, "wsal"},
            {GuideString.UseFountainIfPossible, "wfou"},
            {GuideString.DefeatEnemy, "wene"}
        };

        public static string GetString(GuideString guideString)
        {
            return SceneSingleton<LocalizationManager>.Instance.GetString(_dictionary[guideString]);
        }

        /// <summary>
        /// Takes the page's entry at index, maps it to its key and localizes it; index must lie
        /// within Strings.
        /// </summary>
        public string GetString(int index)
        {
            return SceneSingleton<LocalizationManager>.Instance.GetString(_dictionary[Strings[index]]);
        }
    }
}
