using UnityEngine;

/// <summary>
/// Ad flag on "AdsController"; this code calls no ad service.
/// </summary>
public class unityAdsScript : MonoBehaviour {

	public bool showAd;
}
