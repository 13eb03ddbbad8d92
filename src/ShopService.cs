/*
 * Sends shop requests to shopHandler and applies the replies to UserData. Methods 1, 2 and 5 fetch
 * shop listings, which GetShopInfo files by the reply's InfoCode. Method 3 goes to the build
 * purchase handler, and methods 4 and 6 go to the dress purchase handler. Purchase handlers close
 * the open alert first, then copy the new gold and money from LinkBody into the owner's player
 * record before invoking the callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopService : MonoBehaviour
{
	public ShopService ()
	{
	}
	
	void Start ()
	{

	}

	/// <summary>
	/// Method, item codes and fs are always added in this order; a method outside 1 to 6 is built
	/// but not sent.
	/// </summary>
	public static void CtosAction (int method, string itemCodes = "", string fs = "", HttpHelper.ProcessDelegate2 callBack = null)
	{
		HttpHelper.Instance.CreateHttp ("shopHandler");
		HttpHelper.Instance.AddParameter (method);
		HttpHelper.Instance.AddParameter (itemCodes);
		HttpHelper.Instance.AddParameter (fs);
		

		switch (method) {		
		case 1:
			HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (ShopService.GetShopInfo), callBack);
				
			break;

		case 2:
			HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (ShopService.GetShopInfo), callBack);
				
			break;

		case 3:
			HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (ShopService.BuyBuildShopInfo), callBack);
				
			break;

		case 4:
			HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (ShopService.BuyDressShopInfo), callBack);
				
			break;

		case 5:
			HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (ShopService.GetShopInfo), callBack);
				
			break;

		case 6:
			HttpHelper.Instance.Send (new HttpHelper.ProcessDelegate (ShopService.BuyDressShopInfo), callBack);
				
			break;
		}
	}
	
	/// <summary>
	/// The catalogue is chosen by the server's InfoCode, not by the request method: 1 fills
	/// BuildShopInfos, 2 and 5 fill DressShopInfos, and the callback gets null. Any other InfoCode
	/// stores nothing and skips the callback.
	/// </summary>
	private static void GetShopInfo (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack = null)
	{
		ShopListResponse shopInfoResponse = JsonHelper.DeserializeJsonSingle <ShopListResponse> (responseJson);
		if (shopInfoResponse.Success) {

				switch (shopInfoResponse.InfoCode) {
				case 1:

								UserData.Instance ().BuildShopInfos = shopInfoResponse.Body;
						if (callBack != null) {
								callBack (null);
						}
						break;

				case 2:
								UserData.Instance ().DressShopInfos = shopInfoResponse.Body;
							
						if (callBack != null) {
								callBack (null);

						}
						break;

				case 5:
					UserData.Instance().DressShopInfos= shopInfoResponse.Body;
						
					if (callBack != null) {
							callBack (null);
						
					}
					break;
				}
				


				
		} else if (!string.IsNullOrEmpty (shopInfoResponse.Message)) {
				AlertHelper.ShowFloatAlert (shopInfoResponse.Message);
				return;
		}
	}

	private static void BuyBuildShopInfo (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack = null)
	{
		// Closes any open alert before parsing, so it is closed whether the purchase succeeded or
		// not.
		AlertHelper.CloseAlert();
		ShopBuildResponse shopBuildResponse = JsonHelper.DeserializeJsonSingle <ShopBuildResponse> (responseJson);

		if (shopBuildResponse.Success) {

				// Adds the purchased builds to the owner's data before the balances change.
				UserData.Instance ().AddBuilds (shopBuildResponse.Body);
				// LinkBody carries the balances in its Code and InfoCode fields; for example, Code
				// 300 and InfoCode 12 set gold to 300 and money to 12.
				int gold = shopBuildResponse.LinkBody.Code;
				int money = shopBuildResponse.LinkBody.InfoCode;
				UserData.Instance ().OwnerInfo.Player.PlayerGold = gold;
				UserData.Instance ().OwnerInfo.Player.PlayerMoney = money;

				if (callBack != null) {
						callBack (null);
				}
				

		} else if (!string.IsNullOrEmpty (shopBuildResponse.Message)) {
				AlertHelper.ShowFloatAlert (shopBuildResponse.Message);
				return;
		}
	}

	private static void BuyDressShopInfo (string responseJson, List<object> sendparams, HttpHelper.ProcessDelegate2 callBack = null)
	{
		AlertHelper.CloseAlert();
		
		ShopDressResponse shopDressResponse = JsonHelper.DeserializeJsonSingle <ShopDressResponse> (responseJson);
		if (shopDressResponse.Success) {
				int gold = shopDressResponse.LinkBody.Code;
				int money = shopDressResponse.LinkBody.InfoCode;
												
				UserData.Instance ().OwnerInfo.Player.PlayerGold = gold;
				UserData.Instance ().OwnerInfo.Player.PlayerMoney = money;

				if (callBack != null) {
						// Unlike the build purchase, the bought dresses go to the callback rather
						// than into UserData, and UserFaceService is called with 1 afterwards.
						callBack (shopDressResponse.Body);
				}

				UserFaceService.CtosAction (1);
		} else if (!string.IsNullOrEmpty (shopDressResponse.Message)) {
				AlertHelper.ShowFloatAlert (shopDressResponse.Message);
				return;
		}
	}
}
