/*
 * Five get/set properties pairing a player id with player, entrypt and game code strings.
 */
namespace Assets.Script.Model
{
	public class EntryptInfo
	{
		public int PlayerId
		{
			get;
			set;
		}

		public string PlayerCode
		{
			get;
			set;
		}

		public string PlayerCome
		{
			get;
			set;
		}
	
		public string EntryptCode
		{
			get;
			set;
		}

		public string GameCode
		{
			get;
			set;
		}
	}
}
