/*
 * Holds client and SDK settings for a channel build: version, publisher, client type, SDK type,
 * and a set of login, pay and statistics switches. Each starts from the default in its field and
 * is replaced once from values the Android SDK class returns. The single shared instance loads
 * lazily: the first read of any public property calls loadInfo. loadInfo pulls strings through
 * getValue, parses them into the fields and then sets isLoaded, so later reads return the cached
 * fields without calling into Java again.
 */
using System;
using UnityEngine;


public class GameInfo
{
    #region 全局属性

    private const string SDK_JAVA_CLASS = "com.think.game.sdk.SdkRoot";
    private const string METHOD_NAME = "getMetaData";
    private const string META_DATA_KEY = "thinkConfig";

    /// <summary>
    /// Set to true at the end of loadInfo even when loading throws, so a failed load is never
    /// retried and the defaults stay in use.
    /// </summary>
    private bool isLoaded = false;
    /// <summary>
    /// sdk平台类型
    /// </summary>
    private int mSdkType = 0;
    /// <summary>
    /// 渠道包客户端类型
    /// </summary>
    private byte mClientType = 12;
    /// <summary>
    /// 渠道号
    /// </summary>
    private string mPublisher = "9995";
    /// <summary>
    /// 客户端版本号
    /// </summary>
    private string mClientVersion = "2.2.0";
    /// <summary>
    /// 登录方式
    /// </summary>
    private int mLoginType = 1;
    /// <summary>
    /// 支付方式
    /// </summary>
    private int mPayType = 10;
    /// <summary>
    /// 登陆请求类型
    /// </summary>
    private int mLoginRequestType = 0;
    /// <summary>
    /// 使用sdk官方退出弹框
    /// </summary>
    private bool mUseSdkExitUI = false;
    /// <summary>
    /// 使用sdk的用户中心
    /// </summary>
    private bool mUserCenter = false;
    /// <summary>
    /// 切换账号
    /// </summary>
    private bool mChangeUserAccount = false;
    /// <summary>
    /// 创建角色统计
    /// </summary>
    private bool mStatisticsCreatePlayer = false;
    /// <summary>
    /// 选择游服统计
    /// </summary>
    private bool mStaticsticsSelectGameServer = false;
    /// <summary>
    /// 进入游戏统计
    /// </summary>
    private bool mStaticsticsInGame = true;

    #endregion

    #region instance

    private GameInfo(){}
    /// <summary>
    /// Built during type initialisation; the private constructor leaves this as the only instance,
    /// so all callers share one loaded state.
    /// </summary>
    public static readonly GameInfo instance = new GameInfo();

    #endregion

    #region accessor

    /// <summary>
    /// Every accessor below repeats this check, so whichever property is read first triggers the
    /// single load.
    /// </summary>
    public byte ClientType
    {
        get
        {
            if (!isLoaded)
            {
                loadInfo();
            }
            return mClientType;
        }
    }

    public string Publisher
    {
        get 
        {
            if(!isLoaded)
            {
                loadInfo();
            }
            return mPublisher;
        }
    }

    public string ClientVersion
    {
        get
        {
            if (!isLoaded)
            {
                loadInfo();
            }
            return mClientVersion;
        }
    }

    public int SdkType
    {
        get
        {
            if (!isLoaded)
            {
                loadInfo();
            }
            return mSdkType;
        }
    }

    public int LoginType
    {
        get
        {
            if (!isLoaded)
            {
                loadInfo();
            }
            return mLoginType;
        }
    }

    public int PayType
    {
        get
        {
            if (!isLoaded)
            {
                loadInfo();
            }
            return mPayType;
        }
    }

    public int LoginRequestType
    {
        get
        {
            if (!isLoaded)
            {
                loadInfo();
            }
            return mLoginRequestType;
        }
    }

    public bool UseSdkExitUI
    {
        get
        {
            if (!isLoaded)
            {
                loadInfo();
            }
            return mUseSdkExitUI;
        }
    }

    public bool UserCenter
    {
        get
        {
            if (!isLoaded)
            {
                loadInfo();
            }
            return mUserCenter;
        }
    }

    public bool ChangeUserAccount
    {
        get
        {
            if (!isLoaded)
            {
                loadInfo();
            }
            return mChangeUserAccount;
        }
    }

    public bool StatisticsCreatePlayer
    {
        get
        {
            if (!isLoaded)
            {
                loadInfo();
            }
            return mStatisticsCreatePlayer;
        }
    }

    public bool StaticsticsSelectGameServer
    {
        get
        {
            if (!isLoaded)
            {
                loadInfo();
            }
            return mStaticsticsSelectGameServer;
        }
    }

    public bool StaticsticsInGame
    {
        get
        {
            if (!isLoaded)
            {
                loadInfo();
            }
            return mStaticsticsInGame;
        }
    }

    #endregion

    #region private method

    private void loadInfo()
    {
        try
        {
            // Only the version is fetched through getVersionName. The other keys, including the
            // config string, go through getMetaData.
            string versionName = getValue("getVersionName", "versionName");
            string publisher = getValue(METHOD_NAME, "publisher");
            string clientType = getValue(METHOD_NAME, "clientType");
            string sdkType = getValue(METHOD_NAME, "sdkType");

            if (!string.IsNullOrEmpty(versionName))
            {
                mClientVersion = versionName;
            }

            if (!string.IsNullOrEmpty(publisher))
            {
                // Substring(1) drops the first character of the returned value before it is
                // stored. For example, a value of "x9995" is stored as "9995".
                mPublisher = publisher.Substring(1);
            }

            if (!string.IsNullOrEmpty(clientType))
            {
                // byte.Parse throws for text that is not a number or is above 255. The catch then
                // ends the load, and sdkType and the config string are not applied.
                mClientType = byte.Parse(clientType.Substring(1));
            }

            if (!string.IsNullOrEmpty(sdkType))
            {
                mSdkType = int.Parse(sdkType.Substring(1));
            }

            string configValue = getValue(METHOD_NAME, META_DATA_KEY);
            if (!string.IsNullOrEmpty(configValue))
            {
                // A value such as "1-10-0-1-0-0-1-0-1" splits into nine numbers, giving login type
                // 1, pay type 10, login request type 0, and the six switches true, false, false,
                // true, false, true.
                string[] split = configValue.Split(new char[] { '-' });

                int len = split.Length;
                // All parts are converted before any field is assigned, so one non-numeric part
                // leaves every config field at its default. Parts after the ninth are parsed but
                // not used.
                int[] config = new int[len];
                for (int i = 0; i < len; i++)
                {
                    config[i] = Convert.ToInt32(split[i]);
                    Debug.Log("config[" + i + "]" +split[i]);
                }

                // Fields are assigned in index order. If fewer than nine parts are given, the
                // fields before the missing index keep their new values and the rest keep their
                // defaults when the exception is caught.
                mLoginType = config[0];
                mPayType = config[1];
                mLoginRequestType = config[2];
                // Any value above zero turns a switch on. Zero and negative values turn it off.
                mUseSdkExitUI = config[3] > 0;
                mUserCenter = config[4] > 0;
                mChangeUserAccount = config[5] > 0;
                mStatisticsCreatePlayer = config[6] > 0;
                mStaticsticsSelectGameServer = config[7] > 0;
                mStaticsticsInGame = config[8] > 0;
            }
        }
        catch (Exception e)
        {
            Debug.Log("load game info error " + e.Message);
        }
        isLoaded = true;
    }

    string getValue(string methodName, string keyName)
    {
        // Creates a JNI handle to the SDK class for each call and releases it when the using block
        // ends. The key is passed as the single argument to the named static method, and that
        // method's string is returned.
        using (AndroidJavaClass jo = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            return jo.CallStatic<string>(methodName, new object[] { keyName });
        }
    }

    #endregion
}
