/*
 * Tests the checks of equipment affixes against level and quality, and the session statistics. The
 * verify test clears the report folder and starts EquipAffixVerify. It then polls until the work
 * ends and two XML reports exist, and reads them back through Report. The stats test starts a
 * Python server on the port that Env routed HTTP to. It feeds two sessions through DataStatistics
 * and checks the summed totals, the scores and the saved XML. The last test checks the merge rules
 * of DataInfo.GetTotal on plain objects.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class VerifyAndStatsTests
{
    public VerifyAndStatsTests() { Env.FreshDb(); }

    static EquipAffixInfo Report(string dir, string prefix)
    {
        // Single throws when zero or several files match the prefix, so each run must leave
        // exactly one report per quality. Deleting the folder first ensures that.
        using (FileStream fs = File.OpenRead(Directory.GetFiles(dir, prefix + "_*.xml").Single()))
        {
            return (EquipAffixInfo)new XmlSerializer(typeof(EquipAffixInfo)).Deserialize(fs);
        }
    }

    [Fact]
    public void Verify_ReportsTheShortLevelsOfBothQualities()
    {
        string dir = Application.dataPath + "/Xml_work";
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        GameData.InitEquipBaseMap();
        EquipAffixVerify.Verify();
        // Polls for up to 600 × 100 ms = 60 s. It stops once workCount is zero and the folder
        // holds at least two files. After a timeout it falls through, and the assertions below
        // fail.
        for (int i = 0; i < 600 && (EquipAffixVerify.workCount > 0 || !Directory.Exists(dir) || Directory.GetFiles(dir).Length < 2); i++)
        {
            Thread.Sleep(100);
        }

        // Magic: suffix 1 ends at level 32. Rare: prefixes 2 and 3 leave 31-34 with one, and from 33 one suffix fits.
        EquipAffixInfo magic = Report(dir, "VerifyMagic");
        Assert.Equal(36, magic.rows.Count);
        Assert.All(magic.rows, r => Assert.True(r.affixLvl > 32 && r.isHasPrefix && !r.isHasSuffix && r.suffixNum == 0));
        EquipAffixInfo rare = Report(dir, "VerifyRare");
        Assert.Equal(40, rare.rows.Count);
        // On the rare report, item 1 at level 33 shows one prefix and one suffix counted, while
        // both has-flags are false.
        EquipAffixObject both = rare.rows.Single(r => r.equipId == 1 && r.affixLvl == 33);
        Assert.Equal("铁剑 1 1 False False", string.Join(" ", both.name, both.prefixNum, both.suffixNum, both.isHasPrefix, both.isHasSuffix));
        // The rare check must leave the quality that the shared base map loaded for item 1
        // unchanged.
        Assert.Equal(EquipQuality.eMagic, GameData.equipBaseMap[1].quality);
    }

    [Fact]
    public void EquipDatabase_LevelRangeAndQualityDecideWhichAffixesFit()
    {
        EquipAttribute rare = new EquipAttribute { quality = EquipQuality.eRare };
        // At level 35, a rare item fits prefixes 1 and 3, and a default attribute fits only 1. At
        // level 33, a rare item fits only suffix 2.
        Assert.Equal(new[] { 1, 3 }, EquipDatabase.GetEquipPrefixByLevel(35, rare).Select(a => a.id));
        Assert.Equal(new[] { 1 }, EquipDatabase.GetEquipPrefixByLevel(35, new EquipAttribute()).Select(a => a.id));
        Assert.Equal(new[] { 2 }, EquipDatabase.GetEquipSuffixByLevel(33, rare).Select(a => a.id));
    }

    [Fact]
    public void Stats_AddsSessionsUpScoresAndSavesWithTheOuterIp()
    {
        // Before any server listens on the proxy port, the lookup returns an empty string instead
        // of throwing.
        Assert.Equal("", DataStatistics.GetOuterIp());
        Process stub = Process.Start("python3", Path.Combine(Env.Repo, "stubs/ipserver.py") + " " + Env.ProxyPort);
        try
        {
            for (int i = 0; i < 50; i++)
            {
                // Waits up to 50 × 100 ms until the server accepts a connection, so the lookups
                // below do not race its start-up.
                try { new TcpClient("127.0.0.1", Env.ProxyPort).Close(); break; } catch (SocketException) { Thread.Sleep(100); }
            }
            // Each array fills, in order: normal, elite and boss kills, soul, trap and runestone
            // scores, extra bonus, and final level. SubTotal then folds the current data into
            // total.
            foreach (int[] v in new[] { new[] { 60, 20, 100, 10, 5, 5, 0, 1 }, new[] { 40, 30, 100, 20, 15, 5, 5, 2 } })
            {
                DataInfo data = DataStatistics.data;
                data.killNormalMonsterScores = v[0];
                data.killEliteMonsterScores = v[1];
                data.killBossMonsterScores = v[2];
                data.soulScores = v[3];
                data.trapScores = v[4];
                data.runstoneScores = v[5];
                data.extraBonus = v[6];
                data.finalLvl = v[7];
                data.levelInfo.Add(new LevelInfo { levelIndex = v[7] });
                DataStatistics.SubTotal();
            }
            DataStatistics.total.outerIp = DataStatistics.GetOuterIp();
            DataStatistics.total.innerIp = DataStatistics.GetInnerIp();
            DataStatistics.total.CalculateScores(out int totalScore, out int moneyScore);
            // 415 equals the seven score fields summed over both sessions: 200 + 215.
            Assert.Equal("415 395", totalScore + " " + moneyScore);

            DataInfo saved;
            using (FileStream fs = File.OpenRead(DataStatistics.Save()))
            {
                saved = (DataInfo)new XmlSerializer(typeof(DataInfo)).Deserialize(fs);
            }
            Assert.Equal("127.0.0.1", saved.outerIp);
            // Boss scores add up (100 + 100 = 200). The final level is the latest one (2), and
            // only the last session's level list remains.
            Assert.Equal("200 2 2", saved.killBossMonsterScores + " " + saved.finalLvl + " " + saved.levelInfo.Single().levelIndex);
            DataStatistics.Reset();
            // Reset clears the running total back to zero.
            Assert.Equal(0, DataStatistics.total.killBossMonsterScores);
        }
        finally
        {
            stub.Kill();
        }
    }

    [Fact]
    public void GetTotal_KeepsFirstTextsTakesLatestFinalsAndIgnoresNull()
    {
        DataInfo total = new DataInfo { startTime = "first", killBossMonsterScores = 5 };
        // A null session is refused with false and leaves the total untouched.
        Assert.False(total.GetTotal(null));
        Assert.Equal(5, total.killBossMonsterScores);

        DataInfo session = new DataInfo { startTime = "second", avatarName = "hero", isGodMode = true, finalLvl = 3, killBossMonsterScores = 7 };
        Assert.True(total.GetTotal(session));
        // startTime keeps the first value, and the empty avatarName is filled from the session.
        // isGodMode and finalLvl take the session's values, and boss scores add up: 5 + 7 = 12.
        Assert.Equal("first hero True 3 12", string.Join(" ", total.startTime, total.avatarName, total.isGodMode, total.finalLvl, total.killBossMonsterScores));
        // The total holds the session's own level list object rather than a copy.
        Assert.Same(session.levelInfo, total.levelInfo);
    }
}
