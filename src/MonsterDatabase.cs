public class MonsterDatabase
{
    /// <summary>
    /// No monster is known in the monster book.
    /// </summary>
    public static void ResetMonsterBook()
    {
        DbManagerEx.GetInstance(false).ExecuteNonQuery("UPDATE MonsterAttrClone SET isKnown=@p0", 0);
    }
}
