// Stand-in for the offer-wall's Android plug-in helper: hands back a Java object that records
// the calls made on it and does nothing.
using UnityEngine;

public static class AndroidPluginUtility {
    public static AndroidJavaObject GetSingletonInstance(string className, string methodName) {
        return new AndroidJavaObject(className);
    }
}
