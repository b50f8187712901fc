/*
 * Shows one cross-promotion icon chosen from a remote XML list, rotating to the next entry on each
 * load. Start hides the icon, downloads the platform's XML, reads the entry count, then
 * ProcessGames advances the static pickGame counter and picks the matching entry. setThumb
 * downloads that entry's image and reveals the icon. Tapping opens the link and calls Start again,
 * so the next entry is shown.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml;
using UnityEngine.UI;
using DG.Tweening;

public class PromoIcon2 : MonoBehaviour {
	private int id;

	private string promoText; 
	private string thumbURL;
	private string link;

	public RawImage promoImage;

    /// <summary>
    /// Static, so every instance and every reload shares one rotation position, from 1 to countAds.
    /// </summary>
    public static double pickGame = 0;

	//Corss promo XML data file path
	string crossPromoXMLUrlIOS = "https://promo.example/ads/ios_icon2.xml";
	string crossPromoXMLUrlWeb = "https://promo.example/ads/android_icon2.xml";
	string crossPromoXMLUrlAndroid = "https://promo.example/ads/android_icon2.xml";

	//Number of the games in the list where the add is placed.
	int countAds = 3;


	IEnumerator Start()
	{
        GetComponent<CanvasGroup>().alpha = 0f;

        WWW www;
		if (Application.platform == RuntimePlatform.Android) {
			www = new WWW (crossPromoXMLUrlAndroid);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			www = new WWW (crossPromoXMLUrlIOS);
		} else {
			www = new WWW (crossPromoXMLUrlWeb);
		}
        
		yield return www;

		if (www.error == null) {
			XmlDocument doc = new XmlDocument ();
			doc.XmlResolver = null;
			doc.LoadXml (www.text);

			ProcessGamesCount(doc.SelectNodes ("games/count"));
			ProcessGames (doc.SelectNodes ("games/game"));
		} else {
			Debug.Log ("Zalrefen icon ERROR: " + www.error);
		}
	}

	void ProcessGamesCount(XmlNodeList nodes)
	{
		foreach (XmlNode node in nodes) {
			// The count comes from the node's "id" attribute. If several count nodes exist, the
			// last one wins.
			countAds = Convert.ToInt16( node.Attributes.GetNamedItem ("id").Value );
		}
	}

	void ProcessGames(XmlNodeList nodes)
	{
        // With countAds 3, the position goes 0→1, 1→2, 2→3, then 3 wraps to 1.
        if (pickGame < countAds)
        {
            pickGame++;
        }
        else
        {
            pickGame = 1f;
        }

		//Find entry in config file by id
		foreach (XmlNode node in nodes) {

			if ( pickGame == Convert.ToInt16(node.Attributes.GetNamedItem ("id").Value)) {


				promoText = node.SelectSingleNode ("promoText").InnerText;
				thumbURL = node.SelectSingleNode ("thumbURL").InnerText;
				link = node.SelectSingleNode ("Link").InnerText;

				// An entry that promotes this same app is skipped. Start runs again, which fetches
				// the list anew and moves to the next position.
				if (link.Contains(Application.identifier))
				{
					Debug.Log("zalrefen icon name matched");
					StartCoroutine(Start());
					return;
				}

				Debug.Log("starting thumb setting : " + thumbURL);
				StartCoroutine("setThumb");
			}
		}
	}

	IEnumerator setThumb()
	{
		WWW www = new WWW (thumbURL);
		yield return www;
		if( www.progress == 1f && www.error == null )
		{
            promoImage.texture = www.texture;
            // The icon stays invisible until a thumbnail has loaded.
            GetComponent<CanvasGroup>().alpha = 1f;
            Debug.Log(promoImage.texture.height + "  " + promoImage.texture.width);
			Debug.Log (www.texture.width + "  " + www.texture.height);
		}
	}

	public void goPromoGame()
	{
		Application.OpenURL (link);
        // Restarting advances the rotation, so the next promo replaces the one just opened.
        StartCoroutine(Start());

	}
}
