/// <summary>
/// Static flags and values that hold UI state for the whole process; From starts as "World" and
/// LoadOwner as true.
/// </summary>
public class UIStatus
{
    public static string From = "World";
    public static bool LoadOwner=true;

    public static bool InBuildingShop;
    public static bool InDressShop;
    public static bool InPlayerDress;
    public static bool InFaceShop;
    public static int FriendId;
    public static bool BuildChange;
    public static bool DressChange;
}
