/*
 * Lazily created singleton holding one AdMob interstitial. The first ShowAD call builds and
 * requests the ad, ShowAD shows it only once it is loaded and otherwise does nothing, and closing
 * it destroys the ad and requests a fresh one so the next call has one ready.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class G_CtrAdmom
{
	// INSTANCE ==========================================================================================
	private static G_CtrAdmom		me = null;
	// Interstital Ad
	private InterstitialAd mInterstitialAd;
	private string mInterstitialAd_Key	= "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

	protected DateTime	dtCtrTime;

	private G_CtrAdmom()
	{
	}

	void Start () 
	{
	}

	public void Init()
	{
		ReLoadInterstitialAd();
		dtCtrTime = DateTime.Now;
	}

	void ReLoadInterstitialAd()
	{
		mInterstitialAd = new InterstitialAd(mInterstitialAd_Key);
		mInterstitialAd.OnAdClosed += OnAdClosed;
		mInterstitialAd.LoadAd(new AdRequest.Builder().Build());
	}

	/// <summary>
	/// Runs on each close; the new InterstitialAd gets its own close handler before loading.
	/// </summary>
	private void OnAdClosed(object sender, System.EventArgs e)
	{
		mInterstitialAd.Destroy();
		ReLoadInterstitialAd();
	}

	public void ShowAD()
	{
		// Start never runs here, so the first call makes the first ad.
		if (mInterstitialAd == null)
		{
			Init();
		}
		if (mInterstitialAd.IsLoaded())
		{
			mInterstitialAd.Show();
		}
	}
	// DYNAMIC GET SET =====================================================================
	public static G_CtrAdmom Instance
	{
		get 
		{
			if ( me == null )
			{
				me = new G_CtrAdmom();
			}
			return me;
		}
	}
}
