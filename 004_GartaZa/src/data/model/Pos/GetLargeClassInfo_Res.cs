using System.Collections.Generic;

namespace GartaZa.data.model.Pos
{
    /// <summary>
    /// 대분류 정보 응답
    /// </summary>
    public class GetLargeClassInfo_Res
    {
        public List<LargeClassInfo> PROD_L1_LIST { get; set; } = new List<LargeClassInfo>();
    }

    public class LargeClassInfo
    {
        public string PROD_L1_CD { get; set; } = "";

        public string PROD_L1_NM { get; set; } = "";

        public string USE_YN { get; set; } = "";
    }
}
