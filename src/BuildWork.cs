/*
 * Runs a shell script from the project's data folder. When the script exits with code 0, it reads
 * a count from sum.txt and turns it into a three-part version string. That string is stored in
 * buildVer and saved with today's date and the current tick count through
 * BuildInfoAttribute.UpdateBuildInfo. RestDatabase reloads the localization and config maps,
 * resets many player-progress tables through static helpers, and then closes the shared database
 * connection. EncryptDatabase sets a new password on a database file, using the loaded config map.
 */
using UnityEngine;
using System.Diagnostics;
using System;
using System.IO;

public class BuildWork
{
    public static int mainVer = 1;  
    /// <summary>
    /// The third version part is the number read from sum.txt minus this value.
    /// </summary>
    public static int mileStone = 4627;
    /// <summary>
    /// Set only after the script exits with code 0; on any other exit code it keeps its previous
    /// value, which starts empty.
    /// </summary>
    public static string buildVer = string.Empty;

    /// <summary>
    /// 1.2.16
    /// </summary>
    public static void VersiontWork()
    {
        Process p = new Process();       
        p.StartInfo.FileName = "sh";
        p.StartInfo.Arguments = Application.dataPath + "/BuildWork/build.sh";
        p.StartInfo.UseShellExecute = false;              
        p.StartInfo.RedirectStandardInput = true;         
        p.StartInfo.RedirectStandardOutput = true;       
        p.StartInfo.RedirectStandardError = true;       
        p.StartInfo.CreateNoWindow = false; 
        p.Start();                                       
        // Both redirected pipes are drained asynchronously so the script cannot block on a full
        // output buffer while WaitForExit waits.
        p.BeginOutputReadLine();
        p.BeginErrorReadLine();
        p.WaitForExit();                                        
        // The exit code is read before Close, because Close releases the process and ExitCode can
        // no longer be read after that.
        string strRst = p.ExitCode.ToString();   
        p.Close();
        UnityEngine.Debug.Log("exit code => " + strRst);
        if (strRst == "0")
        {
            // The relative path resolves against the process's current working directory. Only the
            // text between the first and second colon is parsed, and int.Parse throws if that text
            // is not a whole number.
            StreamReader sr = System.IO.File.OpenText("sum.txt");
            string sumText = sr.ReadToEnd();
            sr.Close();
            string[] sumParts = sumText.Split(':');
            int num_sum = int.Parse(sumParts[1]);
            int num_revision = num_sum - mileStone;
            int num_minor = 2;
            // Example: a sum of 4643 gives "1.2.16". The minor part is fixed at 2 and the last
            // part is the sum less mileStone.
            string ver = mainVer.ToString() + "." + num_minor.ToString() + "." + num_revision.ToString();
            UnityEngine.Debug.Log("version => " + ver);
            
            buildVer = ver;
            
            BuildInfoAttribute bi = new BuildInfoAttribute();
            bi.buildVer = buildVer;
            // buildTime holds only month/day/year, so buildTimeSec carries the exact moment as a
            // tick count.
            bi.buildTime = System.DateTime.Now.ToString("MM/dd/yyyy");
            bi.buildTimeSec = System.DateTime.Now.Ticks;
            bi.UpdateBuildInfo();           
        }
    }

    public static void StartPublish(string publishDir, string batFile, string version = null)
    {
    }

    public static void RestDatabase()
    {
        GameData.InitLocalizationMap();
        GameData.InitConfigMap();
        DataFactory.UpdateTrialTime(DateTime.Now.Ticks);
        UserPropertyAttribute.ResetUserProperty();
        UserPlayInfoAttribute.UpdateCurrentLvl(GameData.jalravikId, 0);
        UserPlayInfoAttribute.UpdateCurrentArenaLvl(GameData.jalravikId, 1);
        DataFactory.ResetHeroInfo();
        DataFactory.ResetPropPool();
        MonsterDatabase.ResetMonsterBook();
        DataFactory.ResetAuxiliaryShow();
        HintAttribute.ResetAllState();
        UserStarsAttribute.ResetStars(1);
        HeroDatabase.ResetHeroLockState();
        DataFactory.RemoveAllProperty();
        GodAttribute.RestAllGods2Lock();
        EventAttribute.ResetEvent();
        HeroAttrClonePlus.ResetHeroPlus();
        EquipBaseAttribute.ResetAllPrice();
        PropAttribute.ResetAllPrice();
        CarryOverGroupAttribute.Reset();
        UserCarryOverAttribute.Reset();
        ConquerAttribute.RestAll2Lock();

        // The connection is closed last, after every reset call has run.
        DbManagerEx.CloseDBConnection();
    }
	
	public static void EncryptDatabase(string path)
	{
		 // The path is wrapped in a "URI=file:" connection string. GameData.configMap must already
		 // contain a db_pwd entry, for example from GameData.InitConfigMap.
		 DbManager dbTemp = new DbManager("URI=file:"+ path, false);
            dbTemp.ChangePassword(GameData.configMap["db_pwd"]);
            dbTemp.CloseSqlConnection();
	}
}
