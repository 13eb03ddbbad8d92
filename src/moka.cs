/*
 * Wraps a ber: wrapping an Espress makes getDDD return "Espress,moka".
 */
using UnityEngine;

public class moka :con
{
	public ber bbb;
	public moka(ber b)
	{
		bbb = b;
	}

	public override string getDDD()
	{
		return  bbb.getDDD() + ",moka";
	}
}
