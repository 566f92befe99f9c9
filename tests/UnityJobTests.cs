/*
 * Drives game components without a scene. Each test builds a GameObject, adds components and calls
 * their Unity callbacks through SendMessage. It then checks the console text or the component
 * fields. The constructor rebuilds the database before every test. The tests cover the watermark
 * for each build type, texture sizing against the screen and the licence refusal. They also cover
 * the CSV config and language readers, including their errors on bad files written into the temp
 * Assets copy.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class UnityJobTests
{
    public UnityJobTests() { Env.FreshDb(); }

    /// <summary>
    /// Returns everything printed while Start and then OnGUI run, which is how the drawn GUI label
    /// becomes visible to the test.
    /// </summary>
    static string Watermark(BuildType type)
    {
        return Env.Capture(() =>
        {
            GameObject go = new GameObject();
            go.AddComponent<RuneStoneConfig>().buildType = type;
            DevelopmentInfo.isDisplayWarterMark = true;
            go.AddComponent<DevelopmentInfo>();
            go.SendMessage("Start");
            go.SendMessage("OnGUI");
        });
    }

    [Fact]
    public void Watermark_ShowsTheBuildTypeAndNothingForRelease()
    {
        Screen.SetResolution(1000, 600, false);
        // With a 1000x600 screen, the label is expected at (950, 570), 50 and 30 in from the right
        // and bottom edges. It also carries today's date in MM/dd/yyyy form.
        Assert.Equal("GUI.Label at (950, 570, 30, 18): Development Build For Testing[0.9] " + DateTime.Now.ToString("MM/dd/yyyy")
            + "\n Copyright 2020 Selvivex. \nAll rights reserved." + Environment.NewLine, Watermark(BuildType.eTesting));
        Assert.Contains("Development Build For Game-Connection[0.9]", Watermark(BuildType.eGameConnection));
        // A release build prints nothing at all, not even an empty label.
        Assert.Equal("", Watermark(BuildType.eRelease));
    }

    /// <summary>
    /// At a 1.5 ratio, 1920x1080 is limited by height: 1080 × 1.5 = 1620 wide. 1280x1024 is limited
    /// by width: 1280 / 1.5 = 853.3, which is expected as 853.
    /// </summary>
    [Theory]
    [InlineData(1920, 1080, 1620, 1080)]
    [InlineData(1280, 1024, 1280, 853)]
    public void Texture_KeepsItsAspectRatioOnTheLimitingSide(int screenWidth, int screenHeight, int width, int height)
    {
        Screen.SetResolution(screenWidth, screenHeight, false);
        GameObject go = new GameObject();
        UITexture texture = go.AddComponent<UITexture>();
        TextureControl control = go.AddComponent<TextureControl>();
        control.m_AspectRatio_value = 1.5f;
        control.m_Scale = 1;
        go.SendMessage("Update");
        Assert.Equal(width + "x" + height, texture.width + "x" + texture.height);
    }

    [Fact]
    public void Licence_RefusedSoTheCallbackNeverRuns()
    {
        bool ran = false;
        string output = Env.Capture(() =>
        {
            new GameObject().AddComponent<TapTapLicenseManager>();
            // The callback only flips a local flag, so a false flag after the call shows that the
            // refusal path never invoked it.
            TapTapLicenseManager.GetInstance().CheckTapTapLicense(() => ran = true);
        });
        Assert.False(ran);
        Assert.Contains("refused", output);
    }

    [Fact]
    public void Config_ReadsTheShippedFileAndRejectsOneColumn()
    {
        GameData.InitConfigMap();
        // Reads the config shipped in the temp Assets copy and checks that at least this key was
        // loaded.
        Assert.Contains("db_pwd", GameData.configMap.Keys);

        // The first line holds a single field. GetConfigMap must then throw a plain Exception
        // whose message names the file without its extension.
        File.WriteAllText(Application.dataPath + "/Resources/Bad.csv", "one\nkey,value\n");
        Exception e = Assert.Throws<Exception>(() => ConfigHelper.GetConfigMap("Bad"));
        Assert.Equal("csv format error => Bad", e.Message);
    }

    [Fact]
    public void Language_KeepsQuotedValuesWholeAndRejectsRepeatedKeys()
    {
        // These entries check that values containing commas, quote marks and line breaks come back
        // whole.
        var map = CSVFileHelper.GetLanguage("en");
        Assert.Equal("Attack up, for a while", map["ff_buff_detail_1"]);
        Assert.Equal("Press \"Space\" to jump", map["ff_hint_detail_1"]);
        Assert.Equal("Sells items.\nBuys them too.", map["ff_npc_detail_1"]);

        // The file starts with a byte-order mark, and its key appears twice. The second key must
        // raise ArgumentException rather than overwrite the first.
        File.WriteAllText(Application.dataPath + "/Resources/Language/twice.csv", "\uFEFFkey,\"a\"\nkey,\"b\"\n");
        Assert.Throws<ArgumentException>(() => CSVFileHelper.GetLanguage("twice"));
    }
}
