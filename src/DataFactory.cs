public class DataFactory
{
    public static void UpdateTrialTime(long ticks)
    {
        // Parameters are bound in argument order, so @p0 is ticks. With no WHERE clause, every row
        // gets this value.
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE UserPropertyAttribute SET trialTime=@p0", ticks);
    }

    public static void ResetHeroInfo()
    {
        // Every hero goes back to level 1 with 0 experience.
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE HeroAttrClone SET level=@p0, exp=@p1", 1, 0);
    }

    /// <summary>
    /// Every prop can be found again.
    /// </summary>
    public static void ResetPropPool()
    {
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE PropAttribute SET inPool=@p0", 1);
    }

    public static void ResetAuxiliaryShow()
    {
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE AuxiliaryAttribute SET isShow=@p0", 0);
    }

    /// <summary>
    /// The player owns no items.
    /// </summary>
    public static void RemoveAllProperty()
    {
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE PropAttribute SET ownNum=@p0", 0);
    }
}
