using System.Collections.Generic;

public class EquipDatabase
{
    static List<EquipPrefixAttribute> prefixList = DbObjectBase<EquipPrefixAttribute>.GetAllDataFromDb(false);
    static List<EquipSuffixAttribute> suffixList = DbObjectBase<EquipSuffixAttribute>.GetAllDataFromDb(false);

    /// <summary>
    /// The prefixes (suffixes) whose level range holds level and whose quality is at most the
    /// equipment's.
    /// </summary>
    public static List<EquipPrefixAttribute> GetEquipPrefixByLevel(int level, EquipAttribute equip)
    {
        return prefixList.FindAll(a => a.Fits(level, equip));
    }

    public static List<EquipSuffixAttribute> GetEquipSuffixByLevel(int level, EquipAttribute equip)
    {
        return suffixList.FindAll(a => a.Fits(level, equip));
    }
}
