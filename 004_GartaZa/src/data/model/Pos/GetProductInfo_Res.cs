using System.Collections.Generic;

namespace GartaZa.data.model.Pos
{
    /// <summary>
    /// 상품 정보 응답
    /// </summary>
    public class GetProductInfo_Res
    {
        public List<ProductInfo> PROD_LIST { get; set; } = new List<ProductInfo>();
    }
}
