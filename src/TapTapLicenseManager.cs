/*
 * A singleton component that asks the TapTap license SDK to check the license and, on success,
 * runs the caller's callback once. onDLC maps a DLC result code to dlcstaus: 0 means not bought
 * and 1 means bought. Codes -1 (request failed) and -2 (TapTap not installed) only log and leave
 * the status unchanged.
 */
using System;
using UnityEngine;
using com.taptap.license.v2;

public class TapTapLicenseManager : Singleton2Mono<TapTapLicenseManager>
{
    protected Action _checkLicenseSuccessCB;
    /// <summary>
    /// Holds -1 until a DLC result with code 0 or 1 arrives.
    /// </summary>
    private volatile int  dlcstaus = -1; 
    private string sku = "28"; //商品id
    void Awake()
    {
        SetIntance(this); 
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void CheckTapTapLicense(Action callback)
    {

        // Only the latest callback is kept, so a second check before success replaces the first
        // callback.
        _checkLicenseSuccessCB = callback;
        TapLicense.INSTANCE.checkLicense(onLicenseSuccess);   
    }

    void onLicenseSuccess()
    {
        if (_checkLicenseSuccessCB != null)
        {
            _checkLicenseSuccessCB();
            // Cleared after running so the callback fires only once per check.
            _checkLicenseSuccessCB = null;
        }

        Debug.Log("游戏已激活 ");
    }
    // ==========>DLC相关
    void onDLC(DLCResult result)
    {
        switch (result.code)
        {
            case 0:
                Debug.Log("未购买 " + result.sku);
                dlcstaus = 0;
                break;
            case 1:
                Debug.Log("已经购买 " + result.sku);
                //购买了DLC 赋予相关道具
                dlcstaus = 1;
                break;
            case -1:
                Debug.Log("请求失败，检查网络 ");
                break;
            case -2:
                Debug.Log("未装TapTap ");
                break;
            default:
                break;
        }
    }
}
