using System.Collections.Generic;

/// <summary>
/// Reply with bought builds in Body and new balances in LinkBody.
/// </summary>
public class ShopBuildResponse : ResultModel
{
		public List<Build> Body {
				get;
				set;
		}

		public ResultModel LinkBody {
				get;
				set;
		}

}
