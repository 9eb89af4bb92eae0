// Stand-in for Unity's Android Java bridge (AndroidJavaClass/AndroidJavaObject), playing the device
// for the calls the game makes: Intent with its action, type and extras, Intent.createChooser, the
// current activity's startActivity (printed and kept) and the package manager's installed packages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>The device's installed package names (empty by default).</summary>
        public static List<string> installedPackages = new List<string>();
        /// <summary>Every intent the current activity started.</summary>
        public static List<AndroidJavaObject> startedActivities = new List<AndroidJavaObject>();

        public readonly string className;
        public readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className) { this.className = className; }

        public T Get<T>(string fieldName) => (T)fields[fieldName];

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "setAction": fields["action"] = args[0]; return (T)(object)this;
                case "setType": fields["type"] = args[0]; return (T)(object)this;
                case "putExtra": fields[(string)args[0]] = args[1]; return (T)(object)this;
                case "getPackageManager": return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
                // The flags argument is ignored and the result lists installedPackages in order,
                // where the real PackageManager reports the packages on the device.
                case "getInstalledPackages":
                    var list = new AndroidJavaObject("java.util.List");
                    list.fields["items"] = installedPackages.Select(p =>
                    {
                        var info = new AndroidJavaObject("android.content.pm.PackageInfo");
                        info.fields["packageName"] = p;
                        return info;
                    }).ToList();
                    return (T)(object)list;
                case "size": return (T)(object)((List<AndroidJavaObject>)fields["items"]).Count;
                case "get": return (T)(object)((List<AndroidJavaObject>)fields["items"])[(int)args[0]];
                // startActivity only records the intent in startedActivities and logs it, unlike
                // Unity's bridge, which runs the Java method on the device, so nothing is
                // launched.
                case "startActivity":
                    var intent = (AndroidJavaObject)args[0];
                    startedActivities.Add(intent);
                    Engine.Log("start activity: " + intent);
                    return default;
            }
            // Any other method name throws here, unlike Unity's bridge, which forwards any name to
            // Java.
            throw new System.NotSupportedException(className + "." + methodName);
        }

        public override string ToString() => className + " {" + string.Join(", ", fields.Select(f => f.Key + "=" + f.Value)) + "}";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        public T GetStatic<T>(string fieldName) => fieldName switch
        {
            "currentActivity" => (T)(object)new AndroidJavaObject("android.app.Activity"),
            "ACTION_SEND" => (T)(object)"android.intent.action.SEND",
            _ => (T)(object)("android.intent.extra." + fieldName.Substring("EXTRA_".Length)),
        };

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (methodName != "createChooser") throw new System.NotSupportedException(className + "." + methodName);
            var chooser = new AndroidJavaObject("android.content.Intent");
            chooser.fields["action"] = "android.intent.action.CHOOSER";
            chooser.fields["android.intent.extra.INTENT"] = args[0];
            chooser.fields["android.intent.extra.TITLE"] = args[1];
            return (T)(object)chooser;
        }
    }
}
