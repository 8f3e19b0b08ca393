using System.Collections.Generic;

namespace GartaZa.data.model.Pos
{
    /// <summary>
    /// 상품 정보 응답
    /// </summary>
    public class GetProductInfo_Res
    {
        public string VERSION { get; set; } = "";

        public string WORK_CD { get; set; } = "";

        public string ERROR_CD { get; set; } = "";

        public string ERROR_MSG { get; set; } = "";

        public int PROD_CNT { get; set; }

        public List<ProductInfo> PROD_LIST { get; set; } = new List<ProductInfo>();
    }
}
