using UnityEngine;

/// <summary>
/// MonoBehaviour with four interfaces; oowo prints a fixed message to the console.
/// </summary>
public class yyyy : MonoBehaviour,ooo,iii,uuu,oo 
{
	public void oowo ()
	{
		print("!!!yyyy");
	}
}
