// Rows of the game database: each class reads and writes the table of its own name.

public class NamedRow<T> : DbObjectBase<T> where T : new()
{
    /// <summary>
    /// DbObjectBase fills these fields from columns of the same name, skipping unmatched columns
    /// and leaving NULLs at their defaults. UpdateDataToDb writes every public field, inherited
    /// ones included, keyed by id, so each field of a derived row needs a column of its name.
    /// </summary>
    public int id;
    public string name;
    public string nameEn;
    public string detail;
    public string detailEn;
}

public class ActorRow<T> : DbObjectBase<T> where T : new()
{
    public int id;
    public string actorName;
    public string actorNameEn;
    public string actorDetail;
    public string actorDetailEn;
}

public class AffixRow<T> : DbObjectBase<T> where T : new()
{
    public int id;
    public string affixName;
    public string affixNameEn;
    public string affixDetail;
    public string affixDetailEn;
}

public class SkillRow<T> : DbObjectBase<T> where T : new()
{
    public int id;
    public string skillName;
    public string skillNameEn;
    public string skillDetail;
    public string skillDetailEn;
}

/// <summary>
/// The class name is the table name (typeof(T).Name or GetType().Name), so renaming one of these
/// classes changes the table it reads and writes.
/// </summary>
public class BuffInfoAttribute : NamedRow<BuffInfoAttribute> { }
public class DebuffInfoAttribute : NamedRow<DebuffInfoAttribute> { }
public class CarryOverAttribute : NamedRow<CarryOverAttribute> { }
public class RareEquipNameAttribute : NamedRow<RareEquipNameAttribute> { }
public class RareEquipPrefixNameAttribute : NamedRow<RareEquipPrefixNameAttribute> { }
public class GodBuffAttribute : NamedRow<GodBuffAttribute> { }
public class GodDebuffAttribute : NamedRow<GodDebuffAttribute> { }
public class GodDebuffOutAttribute : NamedRow<GodDebuffOutAttribute> { }
public class AuxiliaryAttribute : NamedRow<AuxiliaryAttribute> { }
public class TerrainAttribute : NamedRow<TerrainAttribute> { }
public class TrapAttribute : NamedRow<TrapAttribute> { }
public class SpecialSceneAttribute : NamedRow<SpecialSceneAttribute> { }

public class GodAttribute : NamedRow<GodAttribute>
{
    /// <summary>
    /// Every god goes back to locked (isLock 1), since the UPDATE has no WHERE clause.
    /// </summary>
    public static void RestAllGods2Lock()
    {
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE GodAttribute SET isLock=@p0", 1);
    }
}

public class HintAttribute : NamedRow<HintAttribute>
{
    public static void ResetAllState()
    {
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE HintAttribute SET isShow=@p0", 0);
    }
}

public class PropAttribute : NamedRow<PropAttribute>
{
    public static void ResetAllPrice()
    {
        // Each row's price is copied from its own basePrice column, so no value is bound.
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE PropAttribute SET price=basePrice");
    }
}

/// <summary>
/// Order counts: Fits compares qualities with &lt;=, so eMagic (0) ranks below eRare (1). Rows
/// store the numbers, read back with Enum.ToObject and written with Convert.ToInt32, so inserting a
/// member would shift stored values.
/// </summary>
public enum EquipQuality
{
    eMagic,
    eRare,
}

public class EquipAttribute : NamedRow<EquipAttribute>
{
    public EquipQuality quality;

    /// <summary>
    /// A field-by-field copy; for the ints, strings and enum declared here, the copy shares nothing
    /// that can be changed in place.
    /// </summary>
    public object DeepClone()
    {
        return MemberwiseClone();
    }
}

/// <summary>
/// Its base generic type is DbObjectBase&lt;EquipAttribute&gt;, so
/// EquipBaseAttribute.GetAllDataFromDb would read table EquipAttribute. That is why GameData names
/// DbObjectBase&lt;EquipBaseAttribute&gt; to read this table, while UpdateDataToDb, which uses
/// GetType().Name, writes here.
/// </summary>
public class EquipBaseAttribute : EquipAttribute
{
    public static void ResetAllPrice()
    {
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE EquipBaseAttribute SET price=basePrice");
    }
}

public class EquipAffixRow<T> : AffixRow<T> where T : new()
{
    public int minLvl;
    public int maxLvl;
    public EquipQuality quality;

    /// <summary>
    /// An affix fits equipment of at least its quality at levels from minLvl to maxLvl.
    /// </summary>
    public bool Fits(int level, EquipAttribute equip)
    {
        // Both level bounds are inclusive. For example, minLvl 3, maxLvl 10 and quality eRare fit
        // eRare equipment at level 3 or 10, but never eMagic equipment, since eRare (1) > eMagic
        // (0).
        return minLvl <= level && level <= maxLvl && quality <= equip.quality;
    }
}

public class EquipPrefixAttribute : EquipAffixRow<EquipPrefixAttribute> { }
public class EquipSuffixAttribute : EquipAffixRow<EquipSuffixAttribute> { }

public class MonsterAffixTemplete : AffixRow<MonsterAffixTemplete> { }
public class EliteMonsterAffixTemplete : AffixRow<EliteMonsterAffixTemplete> { }
public class PassiveSkillTempleteAttribute : SkillRow<PassiveSkillTempleteAttribute> { }
public class HeroSkillTemplete : SkillRow<HeroSkillTemplete> { }
public class EliteMonsterAttrClone : ActorRow<EliteMonsterAttrClone> { }
public class MonsterAttrClone : ActorRow<MonsterAttrClone> { }
public class NpcAttribute : ActorRow<NpcAttribute> { }

public class HeroAttrClone : ActorRow<HeroAttrClone>
{
    public string actorClass;
    public string actorClassEn;
}

public class BossMonsterAttrClone : ActorRow<BossMonsterAttrClone>
{
    public string ringName;
    public string ringNameEn;
}

public class LocalizationAttribute : DbObjectBase<LocalizationAttribute>
{
    /// <summary>
    /// It derives from DbObjectBase directly, so only these three fields map to columns.
    /// </summary>
    public int id;
    public string field;
    public string fieldEn;
}

public class BuildInfoAttribute : DbObjectBase<BuildInfoAttribute>
{
    /// <summary>
    /// id starts at 1, so a new object's UpdateBuildInfo updates the row with id 1; when no such
    /// row exists, the UPDATE changes nothing and inserts nothing.
    /// </summary>
    public int id = 1;
    public string buildVer;
    public string buildTime;
    public long buildTimeSec;

    public void UpdateBuildInfo()
    {
        // The update runs on the unencrypted connection request, in a transaction of its own.
        UpdateDataToDb(false, true);
    }
}
