/*
 * A singleton component that stays alive across scene loads and, on every GUI pass, draws a
 * "Development Build" watermark near the bottom-right corner. The watermark text is a suffix
 * chosen by RuneStoneConfig's build type, plus the version field and a date. Nothing is drawn for
 * release builds or while isDisplayWarterMark is false, which is its default.
 */
using UnityEngine;

public class DevelopmentInfo : Singleton2Mono<DevelopmentInfo>
{
    public static bool isDisplayWarterMark = false;
    public static bool isUpdateDB = true;
    public static bool isForceCleanData = false;
    
    public string displayVer = string.Empty;
    public string version = "0.9";
    /// <summary>
    /// Set from the clock when the component instance is created.
    /// </summary>
    public string date = System.DateTime.Now.ToString("MM/dd/yyyy");

    protected GUIStyle textStyle = new GUIStyle();

    void Awake()
    {
        // Keeps this object, and with it the singleton instance, when a new scene loads.
        DontDestroyOnLoad(this.gameObject);
        SetIntance(this);
    }

    // Use this for initialization
    void Start()
    {
        textStyle.fontSize = 12;
        textStyle.normal.textColor = Color.white;
        textStyle.alignment = TextAnchor.MiddleRight;
    }

    void OnGUI()
    {
        if (RuneStoneConfig.GetInstance().buildType == BuildType.eRelease || !isDisplayWarterMark)
        {
            return;
        }

        string appendInfo = string.Empty;
        // Build types not listed here draw the label with no suffix.
        switch(RuneStoneConfig.GetInstance().buildType)
        {
            case BuildType.eIndiecade:
                appendInfo = " For IndieCade";
                break;
            case BuildType.eIGF:
                appendInfo = " For IGF-China";
                break;
            case BuildType.eTesting:
            case BuildType.ePlayer:
                appendInfo = " For Testing";
                break;
            case BuildType.eSonkwo:
                appendInfo = " For Sonkwo";
                break;
            case BuildType.eGameConnection:
                appendInfo = " For Game-Connection";
                break;
        }

        // The rectangle starts at 95% of the screen's width and height, and the text is
        // right-aligned within it.
        GUI.Label(new Rect(Screen.width * 0.95f, Screen.height * 0.95f, 30, 18), "Development Build" + appendInfo + "[" + version + "] " + date + "\n Copyright 2020 Selvivex. \nAll rights reserved.", textStyle);
    }
}
