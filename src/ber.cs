/*
 * Abstract MonoBehaviour base; getDDD returns the nnn field unless overridden.
 */
using UnityEngine;

public  abstract class ber : MonoBehaviour
{
	public string nnn = "ber"; 
	public virtual string getDDD()
	{
		return nnn;
	}
}
