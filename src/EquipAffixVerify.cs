/*
 * Checks every base equipment entry at affix levels 1 through 50 for enough available prefixes and
 * suffixes, and writes the short combinations to timestamped XML files under dataPath/Xml_work.
 * Verify starts two background threads. One checks magic quality, needing one prefix and one
 * suffix; the other checks rare quality, needing two of each. Each thread raises workCount with
 * Interlocked while it runs, and Verify returns at once while that count is above zero.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Threading;

public class EquipAffixVerify
{
    public static int workCount = 0;
    
    protected static string xmlDirPath = Application.dataPath + "/Xml_work";

    public static void Verify()
    {
        if (workCount > 0)
        {
            return;
        }

        Thread magicThread = new Thread(VerifyMagic);
        magicThread.Start();

        Thread rareThread = new Thread(VerifyRare);
        rareThread.Start();

    }

    protected static void VerifyMagic()
    {
        Interlocked.Increment(ref workCount);
        // Magic items need at least one prefix and one suffix at each level.
        EquipAffixInfo data = GetBadList(1, 1, EquipQuality.eMagic);
        Save(xmlDirPath + "/VerifyMagic_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml", data);
        Interlocked.Decrement(ref workCount);
    }

    protected static void VerifyRare()
    {
        Interlocked.Increment(ref workCount);
        // Rare items need at least two prefixes and two suffixes at each level.
        EquipAffixInfo data = GetBadList(2, 2, EquipQuality.eRare);
        Save(xmlDirPath + "/VerifyRare_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml", data);
        Interlocked.Decrement(ref workCount);
    }

    protected static void Save(string path, EquipAffixInfo data)
    {
        if (!XmlWork.CheckExist(path))
        {
            XmlWork.CreateFile(path);
        }
                
        XmlWork.Save<EquipAffixInfo>(path, data);
    }

    protected static EquipAffixInfo GetBadList(int prefixCount, int suffixCount, EquipQuality quality)
    {
        EquipAffixInfo checkInfo = new EquipAffixInfo();
        List<EquipAttribute> checkList = new List<EquipAttribute>();
        foreach (var k in GameData.equipBaseMap.Keys)
        {
            checkList.Add(GameData.equipBaseMap[k]);
        }

        for (int i = 0; i < checkList.Count; i++)
        {
            // The entry is deep-cloned so that setting quality does not change the shared entry in
            // GameData.equipBaseMap.
            EquipAttribute check = (EquipAttribute)checkList[i].DeepClone();
            check.quality = quality;

            if (check == null)
            {
                continue;
            }

            // Levels 1 to 50 inclusive are checked, giving 50 rows at most per entry.
            for (int j = 1; j <= 50; j++)
            {
                List<EquipPrefixAttribute> verPrefix = EquipDatabase.GetEquipPrefixByLevel(j, check);
                List<EquipSuffixAttribute> verSuffix = EquipDatabase.GetEquipSuffixByLevel(j, check);

                EquipAffixObject obj = new EquipAffixObject();
                obj.equipId = check.id;
                obj.name = check.name;
                obj.affixLvl = j;

                // Counts are recorded only on a shortfall and otherwise stay 0. For example, a
                // rare check that finds one prefix at level 10 sets isHasPrefix false and
                // prefixNum to 1.
                if (verPrefix == null || verPrefix.Count < prefixCount)
                {
                    obj.isHasPrefix = false;

                    if (verPrefix == null)
                    {
                        obj.prefixNum = 0;
                    }
                    else
                    {
                        obj.prefixNum = verPrefix.Count;
                    }
                }

                if (verSuffix == null || verSuffix.Count < suffixCount)
                {
                    obj.isHasSuffix = false;

                    if (verSuffix == null)
                    {
                        obj.suffixNum = 0;
                    }
                    else
                    {
                        obj.suffixNum = verSuffix.Count;
                    }
                }

                // A row is kept when either side falls short; passing levels are only logged.
                if (!obj.isHasPrefix || !obj.isHasSuffix)
                {
                    checkInfo.rows.Add(obj);
                }
                else
                {
                    UnityEngine.Debug.Log(string.Format("equip affix valid: equip name => {0}, equip id => {1}, equip quality => {2}, equip affix level => {3}", check.name, check.id, quality.ToString(), j));
                }

            }
        }

        return checkInfo;
    }
}
