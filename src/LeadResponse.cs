/// <summary>
/// Reply from leadHandler whose Body is a single boolean flag.
/// </summary>
public class LeadResponse:ResultModel
{
		public bool Body {
			get;
			set;
		}

	public ResultModel LinkBody {
			get;
			set;
	}
}
