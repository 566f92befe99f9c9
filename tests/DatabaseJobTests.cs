/*
 * xUnit makes a new instance for each test, so the constructor hands every test a fresh database
 * through Env.FreshDb. Results are read back with Env.Query, which returns SQLite's own types,
 * such as long for integer columns. Tests that change build.sh or en.csv put them back themselves.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

public class DatabaseJobTests
{
    public DatabaseJobTests() { Env.FreshDb(); }

    /// <summary>
    /// The target file is created first because SaveLanguage needs an existing file; the export's
    /// lines are returned.
    /// </summary>
    static string[] SaveLanguage(bool isCh)
    {
        string file = Path.GetTempFileName();
        CSVFileHelper.SaveLanguage(file, isCh);
        return File.ReadAllLines(file);
    }

    [Fact]
    public void SaveLanguage_EnglishReadsEnFieldsAndChineseTurnsTextsIntoKeys()
    {
        string[] en = SaveLanguage(false);
        // English lines have the form key,"text", starting with BuffInfoAttribute id 1 and ending
        // with LocalizationAttribute id 2.
        Assert.Equal("ff_buff_name_1,\"Rage\"", en[0]);
        Assert.Equal("ff_localization_name_2,\"Quit\"", en.Last());
        Assert.Contains("ff_hero_class_1,\"Warrior\"", en);
        Assert.Contains("ff_boss_ring_name_1,\"Ring of Frost\"", en);
        Assert.Equal("狂怒", Env.Query("SELECT name FROM BuffInfoAttribute WHERE id=1"));
        // Exporting over a file that has one extra line must leave no "old tail", so the output
        // replaces the whole file.
        string longer = Path.GetTempFileName();
        File.WriteAllLines(longer, en.Concat(new[] { "old tail" }));
        CSVFileHelper.SaveLanguage(longer, false);
        Assert.Equal(en, File.ReadAllLines(longer));

        string[] ch = SaveLanguage(true);
        Assert.Equal(en.Length, ch.Length);
        Assert.Contains("ff_hero_class_1,\"战士\"", ch);
        // A Chinese export writes each key back into its text column, here ringName of boss 1.
        DbManagerEx.CloseDBConnection();
        Assert.Equal("ff_boss_ring_name_1", Env.Query("SELECT ringName FROM BossMonsterAttrClone WHERE id=1"));
        // A second Chinese export therefore reads those keys back as the texts.
        Assert.Equal("ff_buff_name_1,\"ff_buff_name_1\"", SaveLanguage(true)[0]);

        // A target file that does not exist raises FileNotFoundException instead of being created.
        Assert.Throws<FileNotFoundException>(() => CSVFileHelper.SaveLanguage(Env.Db + ".missing", true));
    }

    [Fact]
    public void EncryptDatabase_NeedsThePasswordAfterwards()
    {
        // The shared connection is closed before encrypting, and configMap supplies db_pwd.
        DbManagerEx.CloseDBConnection();
        GameData.InitConfigMap();
        BuildWork.EncryptDatabase(Env.Db);

        SqliteException e = Assert.Throws<SqliteException>(() => new DbManager("URI=file:" + Env.Db, false));
        Assert.Contains("not a database", e.Message);

        DbManagerEx.GetInstance(true);
        Assert.Equal("Jalravik", Env.Query("SELECT actorNameEn FROM HeroAttrClone WHERE id=1"));
    }

    [Fact]
    public void VersiontWork_WritesTheRevisionVersionAndKeepsItWhenTheScriptFails()
    {
        BuildWork.VersiontWork();
        // The script leaves sum.txt as word:number, and the version is 1.2. plus that number minus
        // BuildWork.mileStone.
        string sum = File.ReadAllText("sum.txt");
        Assert.Matches(@"^\w+:\d+\s*$", sum);
        string version = "1.2." + (int.Parse(sum.Split(':')[1]) - BuildWork.mileStone);
        Assert.Equal(version, BuildWork.buildVer);
        Assert.Equal(version, Env.Query("SELECT buildVer FROM BuildInfoAttribute"));
        Assert.Equal(DateTime.Now.ToString("MM/dd/yyyy"), Env.Query("SELECT buildTime FROM BuildInfoAttribute"));

        // About 200000 bytes on each of stdout and stderr exceed a pipe buffer, so the job ends
        // within 30 seconds only if both streams are read while the script runs. sum:4643 gives
        // 1.2.16.
        File.WriteAllText(Application.dataPath + "/BuildWork/build.sh", "yes | head -c 200000; yes | head -c 200000 >&2; echo sum:4643 > sum.txt");
        Assert.True(Task.Run(() => BuildWork.VersiontWork()).Wait(30000));
        Assert.Equal("1.2.16", BuildWork.buildVer);

        // A script exiting with code 3 must leave both buildVer and the stored row at 1.2.16.
        File.WriteAllText(Application.dataPath + "/BuildWork/build.sh", "exit 3");
        BuildWork.VersiontWork();
        Assert.Equal("1.2.16", BuildWork.buildVer);
        Assert.Equal("1.2.16", Env.Query("SELECT buildVer FROM BuildInfoAttribute"));
        File.Copy(Path.Combine(Env.Repo, "Assets/BuildWork/build.sh"), Application.dataPath + "/BuildWork/build.sh", true);
    }

    [Fact]
    public void RestDatabase_PutsBackANewGame()
    {
        long before = DateTime.Now.Ticks;
        BuildWork.RestDatabase();
        Assert.True((long)Env.Query("SELECT trialTime FROM UserPropertyAttribute") >= before);
        // Only hero 1 stays unlocked; its currentLvl becomes 0, its currentArenaLvl 1, and stars
        // become 1.
        Assert.Equal("1", Env.Query("SELECT group_concat(id) FROM HeroAttrClone WHERE isLock=0"));
        Assert.Equal("0,1", Env.Query("SELECT currentLvl || ',' || currentArenaLvl FROM UserPlayInfoAttribute WHERE heroId=1"));
        Assert.Equal(1L, Env.Query("SELECT stars FROM UserStarsAttribute"));
        // Each entry is a table plus a condition for rows the reset should have cleared. None may
        // match, and the entry itself is the failure message.
        foreach (string left in new[] {
            "UserPropertyAttribute WHERE coins+tokenCoins+soulPoints>0", "HeroAttrClone WHERE level<>1 OR exp<>0",
            "PropAttribute WHERE price<>basePrice OR ownNum>0 OR inPool=0", "EquipBaseAttribute WHERE price<>basePrice",
            "MonsterAttrClone WHERE isKnown=1", "AuxiliaryAttribute WHERE isShow=1", "HintAttribute WHERE isShow=1",
            "GodAttribute WHERE isLock=0", "EventAttribute WHERE isDone=1", "HeroAttrClonePlus WHERE hp+atk>0",
            "CarryOverGroupAttribute WHERE isUnlock=1", "UserCarryOverAttribute", "ConquerAttribute WHERE isLock=0" })
        {
            Assert.True(Equals(0L, Env.Query("SELECT count(*) FROM " + left)), left);
        }
    }

    [Fact]
    public void RestDatabase_WithoutTheLanguageFileWritesNothing()
    {
        string language = Application.dataPath + "/Resources/Language/en.csv";
        File.Move(language, language + ".away");
        try
        {
            // With en.csv away RestDatabase throws, and stars still holding 17 shows that nothing
            // was written first.
            Assert.ThrowsAny<Exception>(() => BuildWork.RestDatabase());
        }
        finally
        {
            File.Move(language + ".away", language);
        }
        Assert.Equal(17L, Env.Query("SELECT stars FROM UserStarsAttribute"));
    }
}
