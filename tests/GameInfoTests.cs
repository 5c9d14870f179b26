/*
 * Checks that GameInfo reads its client settings from the manifest file named by ANDROID_MANIFEST,
 * and falls back to defaults when there is no file or the dash-separated thinkConfig value does
 * not parse. Each check writes a manifest and builds a new GameInfo through Load.
 */
using System;
using System.IO;
using Xunit;

public class GameInfoTests
{
    // A fresh GameInfo over a manifest with these settings; none at all when config is null.
    private static GameInfo Load(string config)
    {
        string path = Path.Combine(Path.GetTempPath(), "GameInfoTests.xml");
        // Deleting first means a null config leaves no file at all, which is the missing-manifest
        // case.
        File.Delete(path);
        if (config != null)
        {
            File.WriteAllText(path, "<manifest xmlns:android='http://schemas.android.com/apk/res/android' android:versionName='3.1.4'><application>"
                + "<meta-data android:name='publisher' android:value='x7001'/><meta-data android:name='clientType' android:value='x21'/>"
                + "<meta-data android:name='sdkType' android:value='x5'/><meta-data android:name='thinkConfig' android:value='" + config + "'/></application></manifest>");
        }
        Environment.SetEnvironmentVariable("ANDROID_MANIFEST", path);
        // nonPublic true lets CreateInstance use a constructor that is not public, and each call
        // builds a new instance.
        return (GameInfo)Activator.CreateInstance(typeof(GameInfo), true);
    }

    [Fact]
    public void SettingsComeFromTheManifest()
    {
        // The nine fields map in order to LoginType, PayType, LoginRequestType and then the six
        // flags, with 1 as true and 0 as false.
        GameInfo info = Load("2-20-1-1-0-1-1-0-0");
        Assert.Equal(("3.1.4", "7001", (byte)21, 5), (info.ClientVersion, info.Publisher, info.ClientType, info.SdkType));
        Assert.Equal((2, 20, 1), (info.LoginType, info.PayType, info.LoginRequestType));
        Assert.Equal(new[] { true, false, true, true, false, false }, new[] { info.UseSdkExitUI, info.UserCenter, info.ChangeUserAccount,
            info.StatisticsCreatePlayer, info.StaticsticsSelectGameServer, info.StaticsticsInGame });
    }

    [Fact]
    public void DefaultsWithoutAManifestOrWithABadConfig()
    {
        GameInfo info = Load(null);
        Assert.Equal(("2.2.0", "9995", (byte)12, 0, 1, 10), (info.ClientVersion, info.Publisher, info.ClientType, info.SdkType, info.LoginType, info.PayType));

        // One unparsable field puts the checked thinkConfig settings back to their defaults, while
        // the version, publisher and sdkType still come from the manifest.
        info = Load("2-20-x-1-0-1-1-0-0");
        Assert.Equal(("3.1.4", "7001", 5), (info.ClientVersion, info.Publisher, info.SdkType));
        Assert.Equal((1, 10, 0, false, true), (info.LoginType, info.PayType, info.LoginRequestType, info.UseSdkExitUI, info.StaticsticsInGame));
    }
}
