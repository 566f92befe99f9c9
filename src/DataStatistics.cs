/*
 * Collects play statistics in two DataInfo records: data for the current segment and total for the
 * running sum. SubTotal folds data into total with GetTotal and then starts a fresh data record;
 * Reset clears both. Save writes total as XML under persistentDataPath/Xml_work, with a file name
 * built from total's outer and inner IP and the current time. GetOuterIp fetches an external page
 * with NewWebClient, which applies a seconds-based timeout to each request. GetInnerIp reads the
 * address from Unity's legacy Network API.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.Net;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;


public class NewWebClient : WebClient  
{  
    /// <summary>
    /// The timeout is in seconds and defaults to 2. Setting zero or a negative value stores 10
    /// instead.
    /// </summary>
    private int _timeOut = 2;  
    public int Timeout  
    {  
        get  
        {  
            return _timeOut;  
        }  
        set  
        {  
            if (value <= 0)  
            {  
                _timeOut = 10;  
                return;  
            }  
            _timeOut = value;  
        }  
    }  

    protected override WebRequest GetWebRequest(Uri address)  
    {  
        HttpWebRequest req = (HttpWebRequest)base.GetWebRequest(address);  
        // Seconds are converted to milliseconds, so the default of 2 gives 2000 ms for both the
        // response wait and stream reads and writes. The cast requires an HTTP or HTTPS address.
        req.Timeout = 1000 * this.Timeout; // TimeOut  
        req.ReadWriteTimeout = 1000 * this.Timeout; // TimeOut  
        return req;
    }  
} 

public class DataStatistics {
	public static DataInfo data = new DataInfo();
    public static DataInfo total = new DataInfo();
    protected static string xmlDirPath = Application.persistentDataPath + "/Xml_work";

    public static string GetOuterIp()
    {
      	try
		{
			//使用自定义
			WebClient MyWebClient = new NewWebClient();
			MyWebClient.Encoding = Encoding.Default;
            // UploadString with an empty body sends a POST request.
            string pageHtml = MyWebClient.UploadString("http://iframe.ip138.com/ipcity.asp", string.Empty);
            
            // 从HTML中分离出Ip信息
            Match match = Regex.Match(pageHtml, @"location.href=""(.*)""");
            // The first page must contain a location.href redirect. That URL is posted to, and the
            // text between the first '[' and the next ']' is returned, so "a [value] b" yields
            // "value".
            if (match.Success && match.Groups.Count > 1)
            {
                pageHtml = MyWebClient.UploadString(match.Groups[1].Value, string.Empty);
                string[] strArray = pageHtml.Split('[');
                // If the page has no '[', this index throws. The exception is caught below, and
                // the method returns an empty string.
                pageHtml = strArray[1];
                strArray = pageHtml.Split(']');
                return strArray[0];
            }
            
		}
		catch(Exception e)
		{
			Debug.Log(e.ToString());
		}

        // Reached when no redirect was found or when any step threw.
        return string.Empty;   
    }

    public static string GetInnerIp()
    {
        return Network.player.ipAddress;
    }

    public static string Save()
    {
        // The timestamp has one-second resolution, so two saves in the same second with the same
        // IPs target the same file name.
        string path = xmlDirPath + "/DataStatistics_" + total.outerIp + "_" + total.innerIp + "_" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml";
        if (!System.IO.Directory.Exists(xmlDirPath))
        {
            System.IO.Directory.CreateDirectory(xmlDirPath);
        }
        
        if (!XmlWork.CheckExist(path))
        {
            XmlWork.CreateFile(path);
        }

        XmlWork.Save<DataInfo>(path, total);
        return path;
    }

    public static void Reset()
    {
        data = new DataInfo();
        total = new DataInfo();
    }

    public static void SubTotal()
    {
        // After this step, total keeps the last segment's levelInfo list object even though data
        // is replaced.
        total.GetTotal(data);
        data = new DataInfo();
    }
}

[System.Serializable]
public class LevelInfo
{
    /// <summary>
    /// Index of the level this entry records; heroLevel starts at 1.
    /// </summary>
    public int levelIndex;
    public int heroLevel = 1;
}

[System.Serializable]
public class DataInfo
{
    public string startTime = string.Empty;
    public string endTime = string.Empty;
    public string outerIp = string.Empty;
    public string innerIp = string.Empty;
    public string avatarName = string.Empty;
    public bool isGodMode = false;
    public int finalLvl = 1;
    public int finalFloor = 1;
    public int curLvlKilledMonsters = 0;

    public int propAppearCounts = 0;
    public int templeAppearCounts = 0;
    public int palaceAppearCounts = 0;
    public int randomItemAppearCounts = 0;
    public int gameAppearCounts = 0;
    public int furnaceAppearCounts = 0;
    public int shopAppearCounts = 0;

    public int mixSucccessCounts = 0;
    public int mixFailCounts = 0;

    public int killNormalMonsterCounts = 0;
    public int killNormalMonsterScores = 0;

    public int killRemoteMonsterCounts = 0;

    public int killEliteMonsterCounts = 0;
    public int killEliteMonsterScores = 0;

    public int killBossMonsterCounts = 0;
    public int killBossMonsterScores = 0;

    public int trapCounts = 0;

    public int trapScores = 0;

    public int gainedCoins = 0;
    public int usedCoins = 0;

    public int usedAuxiliaries = 0;
    public int auxiliarySores = 0;

    public int usedProps = 0;
    public int propScores = 0;

    public int getTokenCoins = 0;
    public int usedTokenCoins = 0;

    public int getSoulPoints = 0;
    public int soulBottleUseCounts = 0;
    public int soulScores = 0;

    public int usedRunestone = 0;
    public int runstoneScores = 0;
    
    public int extraBonus = 0;
        
    public List<LevelInfo> levelInfo = new List<LevelInfo>();

    /// <summary>
    /// Returns false only for a null argument. Otherwise it merges the argument into this record
    /// and returns true.
    /// </summary>
    public bool GetTotal(DataInfo data)
    {
        if (data == null)
        {
            return false;
        }

        // Start time, end time and avatar name are copied only while they are still empty, so the
        // first segment that has a value sets them. This includes endTime.
        if (startTime.Length <= 0)
        {
            startTime = data.startTime;
        }

        if (endTime.Length <= 0)
        {
            endTime = data.endTime;
        }

        if (avatarName.Length <= 0)
        {
            avatarName = data.avatarName;
        }

        // Once any segment reports god mode, the total stays true.
        if (!isGodMode)
        {
            isGodMode = data.isGodMode;
        }

        // Final level, floor and current-level kill count are overwritten by the latest segment,
        // not summed.
        finalLvl = data.finalLvl;
        finalFloor = data.finalFloor;
        curLvlKilledMonsters = data.curLvlKilledMonsters;

        // Counters are summed with unchecked int arithmetic.
        propAppearCounts += data.propAppearCounts;
        templeAppearCounts += data.templeAppearCounts;
        palaceAppearCounts += data.palaceAppearCounts;
        randomItemAppearCounts += data.randomItemAppearCounts;
        gameAppearCounts += data.gameAppearCounts;
        furnaceAppearCounts += data.furnaceAppearCounts;
        shopAppearCounts += data.shopAppearCounts;

        mixSucccessCounts += data.mixSucccessCounts;
        mixFailCounts += data.mixFailCounts;

        killNormalMonsterCounts += data.killNormalMonsterCounts;
        killNormalMonsterScores += data.killNormalMonsterScores;

        killRemoteMonsterCounts += data.killRemoteMonsterCounts;

        killEliteMonsterCounts += data.killEliteMonsterCounts;
        killEliteMonsterScores += data.killEliteMonsterScores;

        killBossMonsterCounts += data.killBossMonsterCounts;
        killBossMonsterScores += data.killBossMonsterScores;

        trapCounts += data.trapCounts;

        trapScores += data.trapScores;

        gainedCoins += data.gainedCoins;
        usedCoins += data.usedCoins;

        usedAuxiliaries += data.usedAuxiliaries;
        auxiliarySores += data.auxiliarySores;

        usedProps += data.usedProps;
        propScores += data.propScores;

        getTokenCoins += data.getTokenCoins;
        usedTokenCoins += data.usedTokenCoins;

        getSoulPoints += data.getSoulPoints;
        soulBottleUseCounts += data.soulBottleUseCounts;
        soulScores += data.soulScores;

        usedRunestone += data.usedRunestone;
        runstoneScores += data.runstoneScores;

        extraBonus += data.extraBonus;

        // The list is replaced by the segment's list object rather than appended to.
        levelInfo = data.levelInfo;
        return true;
    }

    //总分数
    public void CalculateScores(out int totalScore, out int moneyScore)
    {
        // totalScore includes trapScores and moneyScore omits it; neither includes auxiliarySores
        // or propScores. For example, kill scores of 100 and trap scores of 20 give totalScore 120
        // and moneyScore 100.
        totalScore = killNormalMonsterScores + killEliteMonsterScores + killBossMonsterScores + soulScores + trapScores + runstoneScores +
                    extraBonus;

        moneyScore = killNormalMonsterScores + killEliteMonsterScores + killBossMonsterScores + soulScores + runstoneScores +
                    extraBonus;
    }

}
