// The start: plays Unity's part. It creates GameObjects with the game's components, calls
// Awake/Start/Update/OnGUI as the engine would, and runs the editor tools as the menu would.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using UnityEngine;

static class Program
{
    /// <summary>
    /// args[0] names the job and later arguments are its inputs. With no arguments args[0] throws
    /// IndexOutOfRangeException, and a job given too few arguments throws the same way when it
    /// reads a missing one.
    /// </summary>
    static void Main(string[] args)
    {
        switch (args[0])
        {
            case "watermark":
                GameObject go = new GameObject();
                // args[1] must be a BuildType member name such as eTesting, or Enum.Parse throws
                // ArgumentException. AddComponent runs Awake at once, so
                // RuneStoneConfig.GetInstance() already returns this component before
                // DevelopmentInfo is added.
                go.AddComponent<RuneStoneConfig>().buildType = (BuildType)Enum.Parse(typeof(BuildType), args[1]);
                // The watermark stays on unless a third argument is exactly "off"; "watermark
                // eTesting" and "watermark eTesting on" both leave it on.
                DevelopmentInfo.isDisplayWarterMark = args.Length < 3 || args[2] != "off";
                go.AddComponent<DevelopmentInfo>();
                // Start goes out before OnGUI, the order the engine keeps, and each message
                // reaches every component that has a method of that name.
                go.SendMessage("Start");
                go.SendMessage("OnGUI");
                break;
            case "texture":
                // Screen.width and Screen.height become these two values; for example, "texture
                // 1280 720 1.5 2" gives a 1280x720 screen.
                Screen.SetResolution(int.Parse(args[1]), int.Parse(args[2]), false);
                GameObject textureObject = new GameObject();
                UITexture texture = textureObject.AddComponent<UITexture>();
                TextureControl control = textureObject.AddComponent<TextureControl>();
                // InvariantCulture makes "1.5" read as one and a half on any machine locale,
                // including those that write a decimal comma.
                control.m_AspectRatio_value = float.Parse(args[3], CultureInfo.InvariantCulture);
                control.m_Scale = float.Parse(args[4], CultureInfo.InvariantCulture);
                textureObject.SendMessage("Start");
                textureObject.SendMessage("Update");
                // UITexture starts at 100x100, so this prints whatever Start and Update left on
                // it.
                Console.WriteLine("texture => " + texture.width + "x" + texture.height);
                break;
            case "licence":
                new GameObject().AddComponent<TapTapLicenseManager>();
                TapTapLicenseManager.GetInstance().CheckTapTapLicense(() => Console.WriteLine("licence callback ran"));
                break;
            case "config":
                GameData.InitConfigMap();
                Console.WriteLine("config keys => " + string.Join(", ", GameData.configMap.Keys));
                break;
            case "language":
                var language = CSVFileHelper.GetLanguage(args[1]);
                Console.WriteLine(language.Count + " entries");
                // Only the first five pairs, in the dictionary's enumeration order, are printed,
                // while the count covers all entries.
                foreach (var entry in language.Take(5))
                {
                    Console.WriteLine(entry.Key + " => " + entry.Value);
                }
                break;
            case "savelang":
                // Only a second argument of exactly "ch" exports the Chinese texts; anything else
                // exports English. The written file is then echoed.
                CSVFileHelper.SaveLanguage(args[1], args[2] == "ch");
                Console.Write(File.ReadAllText(args[1]));
                break;
            case "encrypt":
                // configMap must be loaded first, because the DbManager opened with isEncrypted
                // true below reads configMap["db_pwd"] as its password.
                GameData.InitConfigMap();
                // The job works on a copy at args[1], overwriting any file there, so the game's
                // own game.db is left unchanged.
                File.Copy(Application.dataPath + "/StreamingAssets/game.db", args[1], true);
                BuildWork.EncryptDatabase(args[1]);
                try
                {
                    // Opening the encrypted copy without the password is expected to throw
                    // SqliteException; its message is printed instead of rows.
                    Print(new DbManager("URI=file:" + args[1], false), "SELECT count(*) FROM HeroAttrClone");
                }
                catch (SqliteException e)
                {
                    Console.WriteLine("without the password => " + e.Message);
                }
                Print(new DbManager("URI=file:" + args[1], true), "SELECT id, actorNameEn FROM HeroAttrClone");
                break;
            case "version":
                BuildWork.VersiontWork();
                Print(DbManagerEx.GetInstance(false), "SELECT * FROM BuildInfoAttribute");
                break;
            case "reset":
                BuildWork.RestDatabase();
                // Each query reads back the columns that the new-game resets write.
                Print(DbManagerEx.GetInstance(false),
                    "SELECT trialTime, coins, tokenCoins, soulPoints FROM UserPropertyAttribute",
                    "SELECT heroId, currentLvl, currentArenaLvl FROM UserPlayInfoAttribute",
                    "SELECT id, level, exp, isLock FROM HeroAttrClone",
                    "SELECT id, price, basePrice, inPool, ownNum FROM PropAttribute",
                    "SELECT id, isKnown FROM MonsterAttrClone",
                    "SELECT id, isShow FROM AuxiliaryAttribute",
                    "SELECT id, isShow FROM HintAttribute",
                    "SELECT stars FROM UserStarsAttribute",
                    "SELECT id, isLock FROM GodAttribute",
                    "SELECT id, isDone FROM EventAttribute",
                    "SELECT heroId, hp, atk FROM HeroAttrClonePlus",
                    "SELECT id, price, basePrice FROM EquipBaseAttribute",
                    "SELECT id, isUnlock FROM CarryOverGroupAttribute",
                    "SELECT count(*) FROM UserCarryOverAttribute",
                    "SELECT id, isLock FROM ConquerAttribute");
                break;
            case "verify":
                // GameData.equipBaseMap is refilled from the EquipBaseAttribute table before the
                // affix check runs.
                GameData.InitEquipBaseMap();
                EquipAffixVerify.Verify();
                break;
            case "stats":
                // Each argument is one session's scores: normal,elite,boss,soul,trap,runestone,bonus.
                for (int i = 1; i < args.Length; i++)
                {
                    // An argument such as "10,20,30,5,0,2,1" gives v[0]=10 for normal kills
                    // through v[6]=1 for the bonus. Fewer than seven numbers throws
                    // IndexOutOfRangeException, and a non-integer throws FormatException.
                    int[] v = args[i].Split(',').Select(int.Parse).ToArray();
                    DataInfo data = DataStatistics.data;
                    data.startTime = DateTime.Now.ToString();
                    data.killNormalMonsterScores = v[0];
                    data.killEliteMonsterScores = v[1];
                    data.killBossMonsterScores = v[2];
                    data.soulScores = v[3];
                    data.trapScores = v[4];
                    data.runstoneScores = v[5];
                    data.extraBonus = v[6];
                    // finalLvl, finalFloor and the new level entry all take the argument's
                    // position, so the third session reports level and floor 3.
                    data.finalLvl = data.finalFloor = i;
                    data.levelInfo.Add(new LevelInfo { levelIndex = i, heroLevel = i });
                    DataStatistics.SubTotal();
                }
                // Both addresses go onto the total before the scores are computed and saved.
                DataStatistics.total.outerIp = DataStatistics.GetOuterIp();
                DataStatistics.total.innerIp = DataStatistics.GetInnerIp();
                int totalScore, moneyScore;
                DataStatistics.total.CalculateScores(out totalScore, out moneyScore);
                Console.WriteLine("scores => " + totalScore + ", " + moneyScore);
                Console.WriteLine("saved => " + DataStatistics.Save());
                DataStatistics.Reset();
                break;
            default:
                Console.WriteLine("unknown job: " + args[0]);
                break;
        }
    }

    /// <summary>Prints each row of each query.</summary>
    static void Print(DbManager db, params string[] queries)
    {
        foreach (string query in queries)
        {
            using (SqliteCommand cmd = db.dbConnection.CreateCommand())
            {
                cmd.CommandText = query;
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // One line per row, with columns in query order, for example "SELECT stars
                        // FROM UserStarsAttribute => stars=1"; a NULL prints as an empty value.
                        Console.WriteLine(query + " => " + string.Join(", ", Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetName(i) + "=" + reader.GetValue(i))));
                    }
                }
            }
        }
    }
}
