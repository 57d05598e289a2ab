/*
 * Holds the player-facing message strings and the in-app purchase product identifiers for three
 * stores, and picks the identifier set that matches the running store. Each Iapid_ property calls
 * getPlatformCode on every read and maps the result to one of its store-specific fields.
 * getPlatformCode answers Google Play inside the Windows or macOS editor. Otherwise it reads an
 * integer from the Android Java side and maps it to a store, with Google Play as the default.
 */
using UnityEngine;

public class AppConfigs {

    public const string Privacy_Url = "https://www.studio.example/privacy/";
    public const string Video_NotAvailable = " Sorry! There is no video clip available.";
    public const string Net_NotAvailable = "Unlocking requires an internet connection yet it seems like you are not connected to the internet. Please check your settings or try again later.";
    public const string Coins_NotEnough = "Sorry, you don't have enough coins!Keep playing to earn more coins.";
    public const string GoMap_tips = "Are you sure you want to return to the map?";
    public const string SkipLevel_tips = "You have not used all of the tools! Are you sure you want to skip current level? ";
    public const string UnlockDayByVideo = "You didn't finish the previous level.Do you want to watch the video to unlock this level?";

    /// <summary>
    /// Store kinds with explicit values 0 to 2; getPlatformCode turns the native integer into one
    /// of these.
    /// </summary>
    public enum PlatFormType//渠道
    {
        Unity_IOS = 0,
        Unity_GOOGLEPLAY = 1,
        Unity_AMAZON = 2,
    }

    //------------------------------------ios
    public static string ios_full_version = "com.dorrivo.breakfastfoodrecipetwo.unlockall";
    public static string ios_all_food = "com.dorrivo.breakfastfoodrecipetwo.food";
    public static string ios_all_decoration = "com.dorrivo.breakfastfoodrecipetwo.decorations";
    public static string ios_no_ads = "com.dorrivo.breakfastfoodrecipetwo.noads";
    //------------------------------------GP
    public static string gp_full_version = "net.weltanor.breakfast_food_recipe_two.unlockall";
    public static string gp_all_food = "net.weltanor.breakfast_food_recipe_two.food";
    public static string gp_all_decoration = "net.weltanor.breakfast_food_recipe_two.decorations";
    public static string gp_no_ads = "net.weltanor.breakfast_food_recipe_two.noads";
    //------------------------------------amazon
    public static string amazon_full_version = "net.weltanor.breakfast_food_recipetwo.unlockall";
    public static string amazon_all_food = "net.weltanor.breakfast_food_recipetwo.food";
    public static string amazon_all_decoration = "net.weltanor.breakfast_food_recipetwo.decorations";
    public static string amazon_no_ads = "net.weltanor.breakfast_food_recipetwo.noads";

    /// <summary>
    /// Nothing is cached, so every read of this property goes through getPlatformCode and, on a
    /// device, a query to the Java class.
    /// </summary>
    public static string Iapid_food
    {
        get
        {
            PlatFormType platFormType = getPlatformCode();
            if (platFormType == PlatFormType.Unity_IOS)
            {
                return ios_all_food;
            }
            else if (platFormType == PlatFormType.Unity_GOOGLEPLAY)
            {
                return gp_all_food;
            }
            else if (platFormType == PlatFormType.Unity_AMAZON)
            {
                return amazon_all_food;
            }
            // Reached only for a PlatFormType value outside the three named members, for example
            // an int cast into the enum.
            return ios_all_food;
        }
    }

    public static string Iapid_decoration
    {
        get
        {
            PlatFormType platFormType = getPlatformCode();
            if (platFormType == PlatFormType.Unity_IOS)
            {
                return ios_all_decoration;
            }
            else if (platFormType == PlatFormType.Unity_GOOGLEPLAY)
            {
                return gp_all_decoration;
            }
            else if (platFormType == PlatFormType.Unity_AMAZON)
            {
                return amazon_all_decoration;
            }
            return ios_all_decoration;
        }
    }

    public static string Iapid_ads
    {
        get
        {
            PlatFormType platFormType = getPlatformCode();
            if (platFormType == PlatFormType.Unity_IOS)
            {
                return ios_no_ads;
            }
            else if (platFormType == PlatFormType.Unity_GOOGLEPLAY)
            {
                return gp_no_ads;
            }
            else if (platFormType == PlatFormType.Unity_AMAZON)
            {
                return amazon_no_ads;
            }
            return ios_no_ads;
        }
    }

    public static string Iapid_unlockall
    {
        get
        {
            PlatFormType platFormType = getPlatformCode();
            if (platFormType == PlatFormType.Unity_IOS)
            {
                return ios_full_version;
            }
            else if (platFormType == PlatFormType.Unity_GOOGLEPLAY)
            {
                return gp_full_version;
            }
            else if (platFormType == PlatFormType.Unity_AMAZON)
            {
                return amazon_full_version;
            }
            return ios_full_version;
        }
    }

    /// <summary>
    /// Example: a native code of 33 gives Unity_AMAZON, so Iapid_food returns amazon_all_food. A
    /// code of 32, or any other value such as 0, gives Unity_GOOGLEPLAY.
    /// </summary>
    public static PlatFormType getPlatformCode()
    {
        // Checked first, so editor runs never reach the Java class lookup below and always get the
        // Google Play identifiers.
        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor)
        {
            return PlatFormType.Unity_GOOGLEPLAY;
        }

        // Reads the static int field "platformCode" of the Java class that AndroidHelper returns,
        // and logs it.
        AndroidJavaClass iapmanagerAndroidObject = AndroidHelper.getIapManagerAndroidObject();
        int code = iapmanagerAndroidObject.GetStatic<int>("platformCode");
        Debug.Log("platformCode---------->" + code);

        // Starts as Google Play, so the switch only has to override it for the Amazon code.
        PlatFormType plat = PlatFormType.Unity_GOOGLEPLAY;
        switch (code)
        {
            case 32:
                plat = PlatFormType.Unity_GOOGLEPLAY;
                break;
            case 33:
                plat = PlatFormType.Unity_AMAZON;
                break;
            default:
                break;
        }
        return plat;
    }

}
