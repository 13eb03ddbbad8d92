/*
 * Concrete ber whose inherited getDDD returns "Espress", set by its constructor.
 */
using UnityEngine;

public class Espress : ber
{

	public Espress()
	{
		nnn = "Espress";
	}
}
