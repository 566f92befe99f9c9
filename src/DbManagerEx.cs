/*
 * Keeps a single DbManager for StreamingAssets/game.db under Application.dataPath, opened on first
 * request. isEncrypted counts only on the call that opens it, and closing clears it so the next
 * request reopens.
 */
using UnityEngine;

/// <summary>
/// The one connection to the game database in StreamingAssets.
/// </summary>
public class DbManagerEx
{
    private static DbManager _instance;

    public static DbManager GetInstance(bool isEncrypted)
    {
        if (_instance == null)
        {
            _instance = new DbManager("URI=file:" + Application.dataPath + "/StreamingAssets/game.db", isEncrypted);
        }
        return _instance;
    }

    public static void CloseDBConnection()
    {
        if (_instance != null)
        {
            _instance.CloseSqlConnection();
            _instance = null;
        }
    }
}
