/// <summary>
/// Reply whose Body is an EntryptInfo, with a ResultModel in LinkBody.
/// </summary>
public class LoginResponse : ResultModel
{
		public Assets.Script.Model.EntryptInfo Body {
				get;
				set;
		}

		public ResultModel LinkBody {
				get;
				set;
		}
}
