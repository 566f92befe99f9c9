/*
 * Static lookup tables loaded on demand: config values, English localization texts and base
 * equipment by id. Each Init call replaces its whole dictionary, so the maps are empty until it
 * runs, and a reference taken earlier keeps the old contents.
 */
using System.Collections.Generic;

public class GameData
{
    public static Dictionary<string, string> configMap = new Dictionary<string, string>();
    public static Dictionary<string, string> localizationMap = new Dictionary<string, string>();
    public static Dictionary<int, EquipAttribute> equipBaseMap = new Dictionary<int, EquipAttribute>();

    /// <summary>
    /// The starting hero, the only one unlocked in a new game.
    /// </summary>
    public static int jalravikId = 1;

    public static void InitConfigMap()
    {
        configMap = ConfigHelper.GetConfigMap("Config");
    }

    public static void InitLocalizationMap()
    {
        localizationMap = CSVFileHelper.GetLanguage("en");
    }

    public static void InitEquipBaseMap()
    {
        equipBaseMap = new Dictionary<int, EquipAttribute>();
        foreach (EquipBaseAttribute equip in DbObjectBase<EquipBaseAttribute>.GetAllDataFromDb(false))
        {
            // A repeated id keeps the last row read.
            equipBaseMap[equip.id] = equip;
        }
    }
}
