/*
 * Abstract ber whose getDDD ignores nnn and always returns "con".
 */
using UnityEngine;

public abstract class con : ber
{

    public override string getDDD()
    {
		return "con";
    }
}
