/*
 * Wraps a Java advertising library through Unity's JNI helpers. Game code can set up and show
 * video ads, banners, full-screen ads, app walls and popups, and register callbacks. Off Android,
 * every public method does nothing, and isReadyVideoToShow returns false. On Android, each method
 * runs initialize before its first Java call; initialize caches the activity, the two Java classes
 * and the library's result codes. The proxy classes below let Java call back into C#, and only the
 * video result listener acts, routing the outcome to DgAdHelper.
 */
using UnityEngine;

public class Dgad
{
    /// <summary>
    /// These are filled in from the Java class by initialize and hold 0 until it runs.
    /// </summary>
    public static int DGAD_RESULT_OK;
    public static int DGAD_RESULT_FAILED;
    public static int DGAD_RESULT_USER_CANCEL;
    /// <summary>
    /// Values for createBannerAds(int position).
    /// </summary>
    public static int DGAG_BANNER_POSITION_TOP = 1;
    public static int DGAG_BANNER_POSITION_BOTTOM = 0;

    /// <summary>
    /// Set once by initialize and then reused by every call.
    /// </summary>
    private static AndroidJavaClass DgadJNI;
    private static AndroidJavaClass DgadUnityHelperJNI;
    private static AndroidJavaObject unityActivity;

    /// <summary>
    /// Guards initialize so the Java lookups happen only once.
    /// </summary>
    private static bool isInitialized = false;

    /// <summary>
    /// Wraps the text in a Java String and passes it to the helper plugin's log method.
    /// </summary>
    public static void androidLog(string log)
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }

            DgadUnityHelperJNI.CallStatic("androidLog", new AndroidJavaObject("java.lang.String", log));
        }
    }
    /// <summary>
    /// The activity is fetched first because most calls pass it to Java. The result codes are
    /// copied so that OnVideoResultListener can compare against them.
    /// </summary>
    private static void initialize()
    {
        if (Application.platform == RuntimePlatform.Android && !isInitialized)
        {
            //initializing java objects
            unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            DgadJNI = new AndroidJavaClass("ir.dgad.Dgad");

            DGAD_RESULT_OK = DgadJNI.GetStatic<int>("DGAD_RESULT_OK");
            DGAD_RESULT_FAILED = DgadJNI.GetStatic<int>("DGAD_RESULT_FAILED");
            DGAD_RESULT_USER_CANCEL = DgadJNI.GetStatic<int>("DGAD_RESULT_USER_CANCEL");

            DgadUnityHelperJNI = new AndroidJavaClass("com.parvardegar.dgadUnity.DgadUnityPlugin");
            isInitialized = true;
        }
    }

    /// <summary>
    /// setTest and setDisabled pass the flag straight to the library class.
    /// </summary>
    public static void setTest(bool b)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }

            DgadJNI.CallStatic("setTest", b);
        }
    }
    public static void setDisabled(bool b)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }

            DgadJNI.CallStatic("setDisabled", b);
        }
    }

    public static void initVideo()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }

            DgadJNI.CallStatic("initVideo", unityActivity);
        }
    }

    /// <summary>
    /// Asks the Java side on every call; nothing is cached.
    /// </summary>
    public static bool isReadyVideoToShow()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }

            return DgadJNI.CallStatic<bool>("isReadyVideoToShow", unityActivity);
        }
        return false;
    }

    public static void showVideo()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }

            DgadJNI.CallStatic("showVideo", unityActivity);
        }
    }

    /// <summary>
    /// Always passes true as the flag alongside the activity and message.
    /// </summary>
    public static void cancelableVideo(string message)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }

            DgadJNI.CallStatic("cancelableVideo", unityActivity, true, new AndroidJavaObject("java.lang.String", message));
        }
    }

    // ---- For ads ----

    public static void createBannerAds()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }

            DgadUnityHelperJNI.CallStatic("createBannerAds", unityActivity);
        }
    }
    /// <summary>
    /// Takes DGAG_BANNER_POSITION_TOP or DGAG_BANNER_POSITION_BOTTOM. Banner, full-screen, app wall
    /// and popup calls go to the helper plugin class, not the library class.
    /// </summary>
    public static void createBannerAds(int position)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }

            DgadUnityHelperJNI.CallStatic("createBannerAds", unityActivity, position);
        }
    }
    public static void showFullAd()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }
            DgadUnityHelperJNI.CallStatic("showFullAd", unityActivity);
        }
    }
    public static void showAppWall()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }
            DgadUnityHelperJNI.CallStatic("showAppWall", unityActivity);
        }
    }
    public static void showRandomPopup()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }
            DgadUnityHelperJNI.CallStatic("showRandomPopup", unityActivity);
        }
    }

    /// <summary>
    /// The three video listener setters pass the activity together with the proxy, which Java then
    /// calls by method name.
    /// </summary>
    public static void setOnVideoResultListener(OnVideoResultListener callBack)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }

            DgadJNI.CallStatic("setOnVideoResultListener", unityActivity, callBack);
        }
    }

    public static void setOnAvailableVideoListener(OnAvailableVideoListener callBack)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }

            DgadJNI.CallStatic("setOnAvailableVideoListener", unityActivity, callBack);
        }
    }
    public static void setOnVideoDownloadCompleteListener(OnVideoDownloadCompleteListener callBack)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }

            DgadJNI.CallStatic("setOnVideoDownloadCompleteListener", unityActivity, callBack);
        }
    }
    /// <summary>
    /// setListener and setPopupListener pass only the callback, without the activity.
    /// </summary>
    public static void setListener(DgadListener callBack)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }

            DgadJNI.CallStatic("setListener", callBack);
        }
    }

    public static void setPopupListener(PopupListener callBack)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!isInitialized)
            {
                initialize();
            }

            DgadJNI.CallStatic("setPopupListener", callBack);
        }
    }
}

/// <summary>
/// The string given to the base constructor must name the Java interface that this proxy
/// implements.
/// </summary>
public class OnVideoResultListener : AndroidJavaProxy
{

    public OnVideoResultListener() : base("ir.dgad.OnVideoResultListener") { }
    /// <summary>
    /// Maps the Java result code to Done, Failed or CancelledByUser on DgAdHelper, then logs the
    /// raw code. A code matching none of the three is only logged.
    /// </summary>
    void onResult(int result)
    {
        if (result == Dgad.DGAD_RESULT_OK)
        {
            DgAdHelper.Instance.Done();
        }
        else if (result == Dgad.DGAD_RESULT_FAILED)
        {
            DgAdHelper.Instance.Failed();
        }
        else if (result == Dgad.DGAD_RESULT_USER_CANCEL)
        {
            DgAdHelper.Instance.CancelledByUser();
        }

        Dgad.androidLog(result.ToString());
    }
}

/// <summary>
/// Availability and download-complete notifications are received but not acted on.
/// </summary>
public class OnAvailableVideoListener : AndroidJavaProxy
{
    public OnAvailableVideoListener() : base("ir.dgad.OnAvailableVideoListener") { }
    void onResponse(bool available)
    {
    }
}

public class OnVideoDownloadCompleteListener : AndroidJavaProxy
{
    public OnVideoDownloadCompleteListener() : base("ir.dgad.OnVideoDownloadCompleteListener") { }
    void onResponse(bool completed)
    {
    }
}

/// <summary>
/// DgadListener and PopupListener accept the ad lifecycle callbacks and ignore them.
/// </summary>
public class DgadListener : AndroidJavaProxy
{
    public DgadListener() : base("ir.dgad.DgadListener") { }
    public void AdReq()
    {
    }

    public void AdFailed()
    {
    }

    public void AdShow()
    {
    }

    public void AdClick()
    {
    }
}

public class PopupListener : AndroidJavaProxy
{
    public PopupListener() : base("ir.dgad.PopupListener") { }
    public void AdReq()
    {
    }

    public void AdFailed()
    {
    }

    public void AdShow()
    {
    }

    public void AdClick()
    {
    }

    public void AdCancel()
    {
    }
}
