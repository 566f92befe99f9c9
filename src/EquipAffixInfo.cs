/*
 * Serializable results of an equipment affix check: each row names an equipment item and affix
 * level with prefix and suffix availability. Rows serialize as repeated Row elements.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[System.Serializable]
public class EquipAffixObject
{
    public int equipId;
    public int prefixNum;
    public int suffixNum;
    public int affixLvl;
    public string name = "equip";
    public bool isHasPrefix = true;
    public bool isHasSuffix = true;
}

[System.Serializable]
public class EquipAffixInfo
{
    [XmlElement("Row")]
    public List<EquipAffixObject> rows = new List<EquipAffixObject>();
}
