using UnityEngine;

using TabTale.Plugins.PSDK;

public class AppsFlyerDemoScript: MonoBehaviour {

	// Use this for initialization
	void Start () {
		//Have a game Object in scene called bootstrap (case sensitive), the attached scripts will determine what services are pressent and their settings. 
		if(PSDKMgr.Instance.Setup(null, null))
		{
			// The service is fetched only when Setup reports success.
			IPsdkAppsFlyer appsfly = PSDKMgr.Instance.GetAppsFlyerService();
			// Amount and currency code are fixed, so every successful start reports the same
			// purchase.
			appsfly.ReportPurchase("555","USD");
		}
	}
}
