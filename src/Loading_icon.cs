/*
 * After 30 seconds, closes the loading view and offers a retry through
 * HttpHelper.Instance.SendAlign.
 */
using UnityEngine;

public class Loading_icon : MonoBehaviour
{
	private void Start()
	{
		base.Invoke("Close", 30f);
	}

	private void Update()
	{
	}

	private void Close()
	{
		AlertHelper.CloseLoading();
		AlertHelper.ShowAlert("加载失败，是否再试一次？", new AlertHelper.ProcessDelegate(HttpHelper.Instance.SendAlign), null);
	}
}
