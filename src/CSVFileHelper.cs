/*
 * Reads and writes localization CSV text. GetLanguage loads a TextAsset under Resources/Language
 * and maps the first column of each row to its second. SaveLanguage walks a fixed list of database
 * tables inside one transaction. For each table, WriteTable uses reflection to find every record's
 * id and its name, detail, class and ring-name text, and writes each non-empty text as a quoted
 * CSV line keyed by table, kind and id. With isCh true, each exported field is then replaced in
 * the record by its key and the record is saved through its UpdateDataToDb method. With isCh
 * false, the En fields are read and nothing is written back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Mono.Data.Sqlite;
using UnityEngine;



/// <summary>
/// 功能：CSV文件辅助类
/// </summary>
public class CSVFileHelper
{
	public static Dictionary<string, string> GetLanguage(string filePath)
	{
		Dictionary<string,string> result = new Dictionary<string, string>();

        // The path is relative to Resources/Language and is given without a file extension, as
        // Resources.Load requires.
        TextAsset text = Resources.Load("Language/" + filePath, typeof(TextAsset)) as TextAsset;

        ByteReader reader = new ByteReader(text);

        BetterList<string> line = reader.ReadCSVEx();
        // Only the first row is checked for at least two columns; columns after the second are
        // ignored in every row.
        if (line == null || line.size < 2)
        {
            throw new Exception(
                "csv format error => " + filePath);
        }

        while(line != null)
        {
            // Dictionary.Add throws ArgumentException if a key appears twice in the file.
            result.Add(line[0],line[1]);
            line = reader.ReadCSVEx();
        }

        return result;
	}

    protected static void WriteTable<T>(List<T> list, string tableName, StreamWriter sw, bool isCh)
    {
        // Nothing is written when IsListValid rejects the list.
        if (!list.IsListValid())
        {
            return;
        }

        foreach (var data in list)
        {
            int id = 0;
            string name = null;
            string detail = null;
            string line = null;

            // Only a public field named id is found, and it must hold an int. Records of a type
            // without such a field are skipped entirely.
            FieldInfo field = typeof(T).GetField("id");
            if (field != null)
            {
                id = (int)field.GetValue(data);
            }
            else
            {
                continue;
            }

            // When isCh is true, T must have a public UpdateDataToDb method that takes two bools,
            // because it is invoked after every field rewrite.
            MethodInfo method = typeof(T).GetMethod("UpdateDataToDb");

            string[] fieldNameList = null;
            if (isCh)
            {
                // The loop stops at the first of these names that exists on T, even if its value
                // is empty. For example, a type with both name and skillName exports only name.
                fieldNameList = new string[] { "name", "actorName",
                                               "skillName", "affixName",
                                               "field" };
            }
            else
            {
                fieldNameList = new string[] { "nameEn", "actorNameEn",
                                               "skillNameEn", "affixNameEn",
                                               "fieldEn" };
            }

            for (int i = 0; i < fieldNameList.Length; i++)
            {
                field = typeof(T).GetField(fieldNameList[i]);
                if (field != null)
                {
                    name = (string)field.GetValue(data);
                    if (name != null && name.Length > 0)
                    {
                        // Embedded quotes are doubled for CSV. A name Say "hi" with id 7 in table
                        // ff_buff is written as ff_buff_name_7,"Say ""hi""".
                        line = tableName + "_name_" + id + ",\"" + name.Replace("\"", "\"\"") + "\"";
                        sw.WriteLine(line);
                        if(isCh)
                        {
                            // After this step the stored field holds the key instead of the text,
                            // and UpdateDataToDb is called to save the change.
                            field.SetValue(data, tableName + "_name_" + id);
                            method.Invoke(data, new object[] {false, false });
                        }
                    }
                    // Stops searching once a matching field exists, whether or not its value was
                    // written.
                    break;
                }
            }

            string[] fieldDetailList = null;
            if (isCh)
            {
                fieldDetailList = new string[] { "detail", "actorDetail",
                                                    "skillDetail", "affixDetail"};
            }
            else
            {
                fieldDetailList = new string[] { "detailEn", "actorDetailEn",
                                                    "skillDetailEn", "affixDetailEn"};
            }

            // Uses the same first-match rule as the name fields; detail keys use the _detail_
            // infix.
            for (int i = 0; i < fieldDetailList.Length; i++)
            {
                field = typeof(T).GetField(fieldDetailList[i]);
                if (field != null)
                {
                    detail = (string)field.GetValue(data);
                    if (detail != null && detail.Length > 0)
                    {
                        line = tableName + "_detail_" + id + ",\"" + detail.Replace("\"", "\"\"") + "\"";                        
                        sw.WriteLine(line);

                        if (isCh)
                        {
                            field.SetValue(data, tableName + "_detail_" + id);
                            method.Invoke(data, new object[] { false, false });
                        }
                    }
                    break;
                }
            }

            // Class and ring-name text each come from a single field, with keys using the _class_
            // and _ring_name_ infixes.
            field = typeof(T).GetField(isCh ? "actorClass" : "actorClassEn");
            if (field != null)
            {
                detail = (string)field.GetValue(data);
                if (detail != null && detail.Length > 0)
                {
                    line = tableName + "_class_" + id + ",\"" + detail.Replace("\"", "\"\"") + "\"";
                    sw.WriteLine(line);

                    if (isCh)
                    {
                        field.SetValue(data, tableName + "_class_" + id);
                        method.Invoke(data, new object[] { false, false });
                    }
                }
            }

            field = typeof(T).GetField(isCh ? "ringName" : "ringNameEn");
            if (field != null)
            {
                detail = (string)field.GetValue(data);
                if (detail != null && detail.Length > 0)
                {
                    line = tableName + "_ring_name_" + id + ",\"" + detail.Replace("\"", "\"\"") + "\"";
                    sw.WriteLine(line);

                    if (isCh)
                    {
                        field.SetValue(data, tableName + "_ring_name_" + id);
                        method.Invoke(data, new object[] { false, false });
                    }
                }
            }
        }
    }

    /// <summary>
    /// The target file must already exist, since it is opened with FileMode.Truncate, which empties it.
    /// </summary>
    public static void SaveLanguage(string filePath, bool isCh)
	{

        FileStream fs = new FileStream(filePath, FileMode.Truncate, FileAccess.Write);
        // Encoding.UTF8 makes the writer emit a byte-order mark at the start of the file.
        StreamWriter sw = new StreamWriter(fs , Encoding.UTF8);

        // One transaction on the shared connection covers every UpdateDataToDb write made during
        // the isCh pass, and it is committed once at the end.
        SqliteTransaction trans = DbManagerEx.GetInstance(false).dbConnection.BeginTransaction(); 

        // Tables are exported in this fixed order, so the CSV groups keys by table in the same
        // sequence.
        List<BuffInfoAttribute> buff = DbObjectBase<BuffInfoAttribute>.GetAllDataFromDb(false);
        WriteTable<BuffInfoAttribute>(buff, "ff_buff", sw, isCh);

        List<DebuffInfoAttribute> debuff = DbObjectBase<DebuffInfoAttribute>.GetAllDataFromDb(false);
        WriteTable<DebuffInfoAttribute>(debuff, "ff_debuff", sw, isCh);

        List<CarryOverAttribute> carryOver = DbObjectBase<CarryOverAttribute>.GetAllDataFromDb(false);
        WriteTable<CarryOverAttribute>(carryOver, "ff_carry_over", sw, isCh);

        List<EquipBaseAttribute> equip = DbObjectBase<EquipBaseAttribute>.GetAllDataFromDb(false);
        WriteTable<EquipBaseAttribute>(equip, "ff_equip", sw, isCh);

        List<EquipPrefixAttribute> equipPrefix = DbObjectBase<EquipPrefixAttribute>.GetAllDataFromDb(false);
        WriteTable<EquipPrefixAttribute>(equipPrefix, "ff_equip_prefix", sw, isCh);

        List<EquipSuffixAttribute> equipSuffix = DbObjectBase<EquipSuffixAttribute>.GetAllDataFromDb(false);
        WriteTable<EquipSuffixAttribute>(equipSuffix, "ff_equip_suffix", sw, isCh);

        List<RareEquipNameAttribute> rareEquipName = DbObjectBase<RareEquipNameAttribute>.GetAllDataFromDb(false);
        WriteTable<RareEquipNameAttribute>(rareEquipName, "ff_rare_name", sw, isCh);

        List<RareEquipPrefixNameAttribute> rareEquipPrefix = DbObjectBase<RareEquipPrefixNameAttribute>.GetAllDataFromDb(false);
        WriteTable<RareEquipPrefixNameAttribute>(rareEquipPrefix, "ff_rare_prefix_name", sw, isCh);

        List<GodBuffAttribute> godBuff = DbObjectBase<GodBuffAttribute>.GetAllDataFromDb(false);
        WriteTable<GodBuffAttribute>(godBuff, "ff_god_buff", sw, isCh);

        List<GodDebuffAttribute> godDebuff = DbObjectBase<GodDebuffAttribute>.GetAllDataFromDb(false);
        WriteTable<GodDebuffAttribute>(godDebuff, "ff_god_debuff", sw, isCh);

        List<GodDebuffOutAttribute> godDebuffOut = DbObjectBase<GodDebuffOutAttribute>.GetAllDataFromDb(false);
        WriteTable<GodDebuffOutAttribute>(godDebuffOut, "ff_god_debuff_out", sw, isCh);

        List<GodAttribute> godAttr = DbObjectBase<GodAttribute>.GetAllDataFromDb(false);
        WriteTable<GodAttribute>(godAttr, "ff_god", sw, isCh);

        List<HeroAttrClone> hero = DbObjectBase<HeroAttrClone>.GetAllDataFromDb(false);
        WriteTable<HeroAttrClone>(hero, "ff_hero", sw, isCh);

        List<PassiveSkillTempleteAttribute> heroPassiveSkill = DbObjectBase<PassiveSkillTempleteAttribute>.GetAllDataFromDb(false);
        WriteTable<PassiveSkillTempleteAttribute>(heroPassiveSkill, "ff_hero_passive", sw, isCh);

        List<HeroSkillTemplete> heroSkillInfo = DbObjectBase<HeroSkillTemplete>.GetAllDataFromDb(false);
        WriteTable<HeroSkillTemplete>(heroSkillInfo, "ff_hero_skill", sw, isCh);

        List<AuxiliaryAttribute> auxiliary = DbObjectBase<AuxiliaryAttribute>.GetAllDataFromDb(false);
        WriteTable<AuxiliaryAttribute>(auxiliary, "ff_auxiliary", sw, isCh);

        List<HintAttribute> hint = DbObjectBase<HintAttribute>.GetAllDataFromDb(false);
        WriteTable<HintAttribute>(hint, "ff_hint", sw, isCh);

        List<TerrainAttribute> terrain = DbObjectBase<TerrainAttribute>.GetAllDataFromDb(false);
        WriteTable<TerrainAttribute>(terrain, "ff_terrain", sw, isCh);

        List<TrapAttribute> trap = DbObjectBase<TrapAttribute>.GetAllDataFromDb(false);
        WriteTable<TrapAttribute>(trap, "ff_trap", sw, isCh);

        List<MonsterAffixTemplete> monsterAffix = DbObjectBase<MonsterAffixTemplete>.GetAllDataFromDb(false);
        WriteTable<MonsterAffixTemplete>(monsterAffix, "ff_monster_affix", sw, isCh);

        List<BossMonsterAttrClone> boss = DbObjectBase<BossMonsterAttrClone>.GetAllDataFromDb(false);
        WriteTable<BossMonsterAttrClone>(boss, "ff_boss", sw, isCh);

        List<EliteMonsterAffixTemplete> eliteMonsterAffix = DbObjectBase<EliteMonsterAffixTemplete>.GetAllDataFromDb(false);
        WriteTable<EliteMonsterAffixTemplete>(eliteMonsterAffix, "ff_elite_affix", sw, isCh);

        List<EliteMonsterAttrClone> elite = DbObjectBase<EliteMonsterAttrClone>.GetAllDataFromDb(false);
        WriteTable<EliteMonsterAttrClone>(elite, "ff_eliete_monster", sw, isCh);

        List<MonsterAttrClone> monster = DbObjectBase<MonsterAttrClone>.GetAllDataFromDb(false);
        WriteTable<MonsterAttrClone>(monster, "ff_monster", sw, isCh);

        List<NpcAttribute> npc = DbObjectBase<NpcAttribute>.GetAllDataFromDb(false);
        WriteTable<NpcAttribute>(npc, "ff_npc", sw, isCh);

        List<PropAttribute> prop = DbObjectBase<PropAttribute>.GetAllDataFromDb(false);
        WriteTable<PropAttribute>(prop, "ff_prop", sw, isCh);

        List<SpecialSceneAttribute> specialScene = DbObjectBase<SpecialSceneAttribute>.GetAllDataFromDb(false);
        WriteTable<SpecialSceneAttribute>(specialScene, "ff_special_scene", sw, isCh);

        List<LocalizationAttribute> localization = DbObjectBase<LocalizationAttribute>.GetAllDataFromDb(false);
        WriteTable<LocalizationAttribute>(localization, "ff_localization", sw, isCh);

        // The commit comes before the writer is closed. Closing the writer flushes its buffered
        // lines to the file.
        trans.Commit(); 

        trans.Dispose();
        
        sw.Close();

        fs.Close();
	}
}
