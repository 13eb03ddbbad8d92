using System.Collections.Generic;

/// <summary>
/// Reply with bought dresses in Body and new balances in LinkBody.
/// </summary>
public class ShopDressResponse : ResultModel
{
		public List<Dress> Body {
				get;
				set;
		}

		public ResultModel LinkBody {
				get;
				set;
		}
}
