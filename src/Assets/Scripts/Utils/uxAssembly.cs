/*
 * Holds the game's service configuration as a subclass of uxAssemblyBase: analytics event names,
 * free-version and cheat flags, one settings object per ad, social, analytics, game-centre and
 * purchase service, an achievement name lookup, two purchase products, and store link builders.
 * The constructor creates every settings object and the achievement table, while the products are
 * built lazily from BundleId on first access. Static accessors cast the single
 * uxAssemblyBase.Instance to this class or to a platform subclass, so only the accessor matching
 * the runtime type works. The URL helpers also read BundleId through that shared instance.
 */
using System.Collections.Generic;
using uxLib.Analytics;
using uxLib.Ads;
using uxLib.Assemblies;
using uxLib.Facebook;
using uxLib.GameCenter;
using uxLib.InAppPurchases;
using UnityEngine;

public class uxAssembly : uxAssemblyBase
{
	// Название событий флэрри
	public const string Flurry_MainMenu_OpenInfo = "MainMenu_OpenInfo";
	public const string Flurry_MainMenu_OpenAchievements = "MainMenu_OpenAchievements";
	public const string Flurry_MainMenu_OpenStatistic = "MainMenu_OpenStatistic";

	/// <summary>
	/// Each value equals the constant's name without the Flurry_ prefix, and the constants are
	/// grouped by the screen or area that sends them.
	/// </summary>
	public const string Flurry_Gameplay_FirstFraction = "Gameplay_FirstFraction";
	public const string Flurry_Gameplay_Decision = "Gameplay_Decision";
	public const string Flurry_Gameplay_ManualExit = "Gameplay_ManualExit";
	public const string Flurry_Gameplay_TapMoney = "Gameplay_TapMoney";
	public const string Flurry_Gameplay_TapTurns = "Gameplay_TapTurns";
	public const string Flurry_Gameplay_TapHelp = "Gameplay_TapHelp";
	public const string Flurry_Gameplay_OnceTurnsCount = "Gameplay_OnceTurnsCount";
	public const string Flurry_Gameplay_TotalTurnsCount = "Gameplay_TotalTurnsCount";
	public const string Flurry_Gameplay_SessionPlayTime = "Gameplay_SessionPlayTime";
	public const string Flurry_Gameplay_OnceSpentMoney = "Gameplay_OnceSpentMoney";
	public const string Flurry_Gameplay_TotalSpentMoney = "Gameplay_TotalSpentMoney";
	public const string Flurry_Gameplay_OnceConspiracyCount = "Gameplay_OnceConspiracyCount";
	public const string Flurry_Gameplay_TotalConspiracyCount = "Gameplay_TotalConspiracyCount";
	public const string Flurry_Gameplay_OnceAudienceCount = "Gameplay_OnceAudienceCount";
	public const string Flurry_Gameplay_TotalAudienceCount = "Gameplay_TotalAudienceCount";
	public const string Flurry_Gameplay_RedFractionsCount = "Gameplay_RedFractionsCount";
	public const string Flurry_Gameplay_OpenAdvisor = "Gameplay_OpenAdvisor";
	public const string Flurry_Gameplay_TurnsToConspiracy = "Gameplay_TurnsToConspiracy";
	public const string Flurry_Gameplay_OpenFullVersion = "Gameplay_OpenFullVersion";

	public const string Flurry_GameResult_Close = "GameResult_Close";
	public const string Flurry_GameResult_FB_ShareResult = "GameResult_FB_ShareResult";
	public const string Flurry_GameResult_TW_ShareResult = "GameResult_TW_ShareResult";
	public const string Flurry_GameResult_VK_ShareResult = "GameResult_VK_ShareResult";
	public const string Flurry_GameResult_OpenFullVersion = "GameResult_OpenFullVersion";

	public const string Flurry_IAP_BuyAdvisor = "IAP_BuyAdvisor";
	public const string Flurry_IAP_BuyMoney = "IAP_BuyMoney";
	public const string Flurry_IAP_BuySuppressRevolution = "IAP_BuySuppressRevolution";

	public const string Flurry_ClickInterstitial = "ClickInterstitial";
	public const string Flurry_RateIt = "RateIt";

	public const string Flurry_FB_Login = "FB_Login";
	public const string Flurry_TW_Login = "TW_Login";
	public const string Flurry_VK_Login = "VK_Login";
	public const string Flurry_FB_ShareAchievement = "FB_ShareAchievement";
	public const string Flurry_TW_ShareAchievement = "TW_ShareAchievement";
	public const string Flurry_VK_ShareAchievement = "VK_ShareAchievement";

	public const string Flurry_GameReport_OpenFullVersion = "GameReport_OpenFullVersion";

#region Assembly Prisanex.Utils
	#region Platform Independent
	public bool IsFree;
	public string PaidAppID;
	
	/// <summary>
	/// Unity serializes this field despite its being private, so the inspector value persists;
	/// CheatMode reads and writes it directly.
	/// </summary>
	[SerializeField] private bool _cheatMode;

	public bool CheatMode
	{
		get { return _cheatMode; }
		set { _cheatMode = value; }
	}

	/// <summary>
	/// This field is private without SerializeField, so Unity does not serialize it and the
	/// constructor is the only place that fills it.
	/// </summary>
	private Dictionary<string, string> _achievementsIds; //костыль

	public uxAssembly()
	{
		// Every settings field starts non-null, so code reading them after construction needs no
		// null checks.
		AdColony              = new uxAdColonySettings();
		AppLovin              = new uxAppLovinSettings();
		Chartboost            = new uxChartboostSettings();
		UnityAds              = new uxUnityAdsSettings();
		Vungle                = new uxVungleSettings();
		Appodeal			  = new uxAppodealSettings();
		Facebook              = new uxFacebookSettings();
		Flurry                = new uxFlurrySettings();
		GameCenter            = new uxGameCenterSettings();
		InAppPurchases        = new uxInAppPurchasesSettings();

		// Keys are the game's achievement names and values are the identifier keys returned by
		// GetAchievementId; each name appears once, because a duplicate key in this initializer
		// would throw.
		_achievementsIds = new Dictionary<string, string>()
		{
			{"BudgetMaster", "ACHIEVEMENT_ID_BUDGET_MASTER"},
			{"SayNo", "ACHIEVEMENT_ID_SAY_NO"},
			{"ForTheFreedom", "ACHIEVEMENT_ID_FOR_THE_FREEDOM"},
			{"ForThePeople", "ACHIEVEMENT_ID_FOR_THE_PEOPLE"},
			{"Thinker", "ACHIEVEMENT_ID_THINKER"},
			{"TrueLeader", "ACHIEVEMENT_ID_TRUE_LEADER"},
			{"Traitor", "ACHIEVEMENT_ID_TRAITOR"},
			{"Adored", "ACHIEVEMENT_ID_ADORED"},
			{"Brain", "ACHIEVEMENT_ID_BRAIN"},
			{"Plots", "ACHIEVEMENT_ID_PLOTS"},
			{"Performer", "ACHIEVEMENT_ID_PERFORMER"},
			{"Untouchable", "ACHIEVEMENT_ID_UNTOUCHABLE"},
			{"AllGold", "ACHIEVEMENT_ID_ALL_GOLD"},
			{"Hitler", "ACHIEVEMENT_ID_HITLER"},
			{"Monarch", "ACHIEVEMENT_ID_MONARCH"},
			{"Punisher", "ACHIEVEMENT_ID_PUNISHER"},
			{"StoneWall", "ACHIEVEMENT_ID_STONE_WALL"},
			{"XXX", "ACHIEVEMENT_ID_XXX"},
			{"Conqueror", "ACHIEVEMENT_ID_CONQUEROR"},
			{"Rich", "ACHIEVEMENT_ID_RICH"},
			{"ForTheArmy", "ACHIEVEMENT_ID_FOR_THE_ARMY"},
			{"ForThePolice", "ACHIEVEMENT_ID_FOR_THE_POLICE"},
			{"ForTheRiches", "ACHIEVEMENT_ID_FOR_THE_RICHES"},
			{"Victory", "ACHIEVEMENT_ID_VICTORY"},
			{"Hetero", "ACHIEVEMENT_ID_HETERO"},
			{"Armageddon", "ACHIEVEMENT_ID_ARMAGEDDON"},
			{"Anarchy", "ACHIEVEMENT_ID_ANARCHY"},
			{"Castro", "ACHIEVEMENT_ID_CASTRO"},
			{"SoRich", "ACHIEVEMENT_ID_SO_RICH"},
			{"Peace", "ACHIEVEMENT_ID_PEACE"},
			{"OilKing", "ACHIEVEMENT_ID_OIL_KING"},
			{"EarthGold", "ACHIEVEMENT_ID_EARTH_GOLD"},
			{"BlackGold", "ACHIEVEMENT_ID_BLACK_GOLD"}
		};
	}

	public string GetAchievementId(string achievementName)
	{
		string id;
		// The lookup is case-sensitive under the default comparer and returns null for unknown
		// names: "SayNo" gives ACHIEVEMENT_ID_SAY_NO, while "sayno" gives null.
		if (_achievementsIds.TryGetValue(achievementName, out id))
			return id;
		else
			return null;
	}

	/// <summary>
	/// A fixed key, not built from BundleId like the purchase products.
	/// </summary>
	public string LeaderboardID_Turns
	{
		get { return "LEADERBOARD_ID_TURNS"; }
	}

	private uxIapProduct _IAP_Advisor;
	private uxIapProduct _IAP_Money;

	public uxIapProduct IAP_Advisor
	{
		get
		{
			// Built once on first access: with BundleId a.b the id is a.b.iap.advisor, and later
			// changes to BundleId do not affect the cached product.
			if (_IAP_Advisor == null)
				_IAP_Advisor = new uxIapProduct(BundleId + ".iap.advisor", uxIapProductType.Consumable);

			return _IAP_Advisor;
		}
	}
	

	public uxIapProduct IAP_Money
	{
		get
		{
			// Follows the same lazy pattern with an id ending in .iap.money2; both products are
			// consumables.
			if (_IAP_Money == null)
				_IAP_Money = new uxIapProduct(BundleId + ".iap.money2", uxIapProductType.Consumable);

			return _IAP_Money;
		}
	}
	
	/// <summary>
	/// Returns a constant studio address that does not depend on BundleId or platform.
	/// </summary>
	public string GetApplicationGlobalHTTPUrl()
	{
		return "http://www.gamestudio.example";
	}
	
	/// <summary>
	/// A constant page address, also independent of BundleId.
	/// </summary>
	public string IxlariaFbUrl
	{
		get { return "https://www.facebook.com/examplegamestudio"; }
	}
	
	public string GetApplicationHttpUrl(string appId = null)
	{
		// A null or empty appId falls back to the shared Instance's BundleId, which is not
		// necessarily this object's.
		if(string.IsNullOrEmpty(appId))
			appId = Instance.BundleId;
		// Builds the store's web page link for the given package id.
		return string.Format("http://play.google.com/store/apps/details?id={0}", appId);
	}
	public string GetApplicationStoreUrl(string appId = null)
	{
		if (string.IsNullOrEmpty(appId))
			appId = Instance.BundleId;
		// Uses the market: scheme rather than a web link.
		return string.Format("market://details?id={0}", appId);
	}
	public string GetRateAndReviewUrl(string appId = null)
	{
		if (string.IsNullOrEmpty(appId))
			appId = Instance.BundleId;
		// Produces the same link as GetApplicationStoreUrl for the same appId.
		return string.Format("market://details?id={0}", appId);
	}
	#endregion
	//#####################################################################################################

	#region Accessors
	public static uxAssembly Instance
	{
		get
		{
			// Throws InvalidCastException if the shared instance is not a uxAssembly; the
			// accessors below behave the same way for their own subclasses.
			return (uxAssembly)uxAssemblyBase.Instance;
		}
	}

	public static uxIosAssembly Ios
	{
		get
		{
			return (uxIosAssembly)uxAssemblyBase.Instance;
		}
	}

	public static uxAndroidAssembly Android
	{
		get
		{
			return (uxAndroidAssembly)uxAssemblyBase.Instance;
		}
	}

	public static uxGooglePlayAssembly GooglePlay
	{
		get
		{
			return (uxGooglePlayAssembly)uxAssemblyBase.Instance;
		}
	}

	public static uxAmazonAssembly Amazon
	{
		get
		{
			return (uxAmazonAssembly)uxAssemblyBase.Instance;
		}
	}

	public static uxUwpAssembly WindowsPhoneAssembly
	{
		get
		{
			return (uxUwpAssembly)uxAssemblyBase.Instance;
		}
	}
	#endregion

	#region Facebook
	/// <summary>
	/// Filled by the constructor, like the other service settings fields below.
	/// </summary>
	public uxFacebookSettings Facebook;
	#endregion
	//#####################################################################################################

	#region Flurry
	public uxFlurrySettings Flurry;
	#endregion
	//#####################################################################################################

	#region Ads
	public uxAdColonySettings AdColony;
	public uxAppLovinSettings AppLovin;
	public uxChartboostSettings Chartboost;
	public uxUnityAdsSettings UnityAds;
	public uxVungleSettings Vungle;
	public uxAppodealSettings Appodeal;
	#endregion
	//#####################################################################################################

	#region GameCenter
	public uxGameCenterSettings GameCenter;
	#endregion
	//#####################################################################################################

	#region InAppPurchases
	public uxInAppPurchasesSettings InAppPurchases;
	#endregion
	//#####################################################################################################
#endregion
};
