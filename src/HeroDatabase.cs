public class HeroDatabase
{
    /// <summary>
    /// Every hero but the starting one is locked.
    /// </summary>
    public static void ResetHeroLockState()
    {
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE HeroAttrClone SET isLock=(id<>@p0)", GameData.jalravikId);
    }
}
