// Stand-in for the ad service, which is not rebuilt: it shows no ad and prints which call came.
using System;

public class AdsManager
{
	public static AdsManager Instance = new AdsManager();

	public void CompleteAd_Unity_Admob_Applovin_StartAppIntertitial () { Console.WriteLine("ad: CompleteAd_Unity_Admob_Applovin_StartAppIntertitial"); }
	public void PauseAd_Unity_Heyzapp_admob_applovin_Startapp () { Console.WriteLine("ad: PauseAd_Unity_Heyzapp_admob_applovin_Startapp"); }
	public void ShowBannerAtTop () { Console.WriteLine("ad: ShowBannerAtTop"); }
	public void HideBanner () { Console.WriteLine("ad: HideBanner"); }
}
