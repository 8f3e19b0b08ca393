using System.Collections.Generic;

namespace GartaZa.data.model.Pos
{
    /// <summary>
    /// 중분류 정보 응답
    /// </summary>
    public class GetMediumClassInfo_Res
    {
        public List<MediumClassInfo> PROD_L2_LIST { get; set; } = new List<MediumClassInfo>();
    }

    public class MediumClassInfo
    {
        public string PROD_L1_CD { get; set; } = "";

        public string PROD_L2_CD { get; set; } = "";

        public string PROD_L2_NM { get; set; } = "";

        public string USE_YN { get; set; } = "";
    }
}
