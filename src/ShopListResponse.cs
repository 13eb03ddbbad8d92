using System.Collections.Generic;

/// <summary>
/// Reply whose Body lists the shop entries of one shop catalogue.
/// </summary>
public class ShopListResponse : ResultModel
{
		public List<ShopInfo> Body {
				get;
				set;
		}

		public ResultModel LinkBody {
				get;
				set;
		}
}
