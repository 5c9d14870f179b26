// Stand-in for the device's SDK class: reads the Android manifest that the ANDROID_MANIFEST setting
// names (AndroidManifest.xml in the working folder when it is not set); with no file it throws.
using System;
using System.Linq;
using System.Xml.Linq;

namespace com.think.game.sdk
{
    public class SdkRoot
    {
        private static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        private static XElement Manifest()
        {
            return XDocument.Load(Environment.GetEnvironmentVariable("ANDROID_MANIFEST") ?? "AndroidManifest.xml").Root;
        }

        // The value of the manifest's meta-data of that name.
        public static string getMetaData(string key)
        {
            return Manifest().Descendants("meta-data").Where(e => (string)e.Attribute(android + "name") == key).Select(e => (string)e.Attribute(android + "value")).FirstOrDefault();
        }

        // The manifest's versionName.
        public static string getVersionName(string key)
        {
            return (string)Manifest().Attribute(android + key);
        }
    }
}
