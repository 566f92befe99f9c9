// The player's own tables, and the resets that put them back as a new game has them.

public class UserPropertyAttribute
{
    public static void ResetUserProperty()
    {
        // One bound value, @p0, zeroes all three currencies on every row.
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE UserPropertyAttribute SET coins=@p0, tokenCoins=@p0, soulPoints=@p0", 0);
    }
}

public class UserPlayInfoAttribute
{
    public static void UpdateCurrentLvl(int heroId, int lvl)
    {
        // Parameters bind by name, so heroId is @p0 even though @p1 comes first in the text. Only
        // that hero's row changes, and an unknown heroId changes nothing.
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE UserPlayInfoAttribute SET currentLvl=@p1 WHERE heroId=@p0", heroId, lvl);
    }

    public static void UpdateCurrentArenaLvl(int heroId, int lvl)
    {
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE UserPlayInfoAttribute SET currentArenaLvl=@p1 WHERE heroId=@p0", heroId, lvl);
    }
}

public class UserStarsAttribute
{
    public static void ResetStars(int stars)
    {
        // Every row takes the given star count.
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE UserStarsAttribute SET stars=@p0", stars);
    }
}

public class UserCarryOverAttribute
{
    public static void Reset()
    {
        // These rows are deleted outright rather than reset by flag, so the table ends up empty.
        DbManagerEx.GetInstance(false).ExecuteNonQuery("DELETE FROM UserCarryOverAttribute");
    }
}

public class CarryOverGroupAttribute
{
    public static void Reset()
    {
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE CarryOverGroupAttribute SET isUnlock=@p0", 0);
    }
}

public class EventAttribute
{
    public static void ResetEvent()
    {
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE EventAttribute SET isDone=@p0", 0);
    }
}

public class HeroAttrClonePlus
{
    public static void ResetHeroPlus()
    {
        // hp and atk share @p0, so both go to 0 on every row.
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE HeroAttrClonePlus SET hp=@p0, atk=@p0", 0);
    }
}

public class ConquerAttribute
{
    public static void RestAll2Lock()
    {
        // Every conquer entry is locked again.
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE ConquerAttribute SET isLock=@p0", 1);
    }
}
