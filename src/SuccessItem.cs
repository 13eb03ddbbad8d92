/// <summary>
/// Item code paired with an int IsGet flag.
/// </summary>
public class SuccessItem
{
	public string ItemCode;
	public int IsGet;
}
