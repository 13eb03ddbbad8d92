/// <summary>
/// Reply carrying one PlayerInfo, read by the login and friend handlers.
/// </summary>
public class UserResponse : ResultModel
{
		public PlayerInfo Body {
				get;
				set;
		}
}
