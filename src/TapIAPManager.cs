/*
 * A Unity component holding static flags for download, check and purchase state, plus a
 * per-instance inventory flag.
 */
using UnityEngine;

public class TapIAPManager : MonoBehaviour
{


    public static bool isDownLoad = true;
    public static bool isCheck1 = true;
    public static bool isCheck2 = true;
    private float _CheckTimer = 0;

    public static bool isPurchase = false;

    private static AndroidJavaObject _MainActivity;

    /** 检测是否购买*/
    public bool isInventory = false;

    public static AndroidJavaObject MainActivity
    {
        get { return null; }
    }

    void Start()
    {
    }

    void Update()
    {
      
    }

    //检查是否购买DLC
    public void CheckDLC()
    {
    }
}
