/*
 * Response whose RSV_LIST reuses the RSV type from ChangeReservInfo_Req.cs, held in a public field
 * beside a separate RSV_CNT.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
  public class GetReservInfo_Res
  {
    public string VERSION { get; set; } = "";
    public string WORK_CD { get; set; } = "";
    public string ERROR_CD { get; set; } = "";
    public string ERROR_MSG { get; set; } = "";
    public int RSV_CNT { get; set; } = 0;
    public List<RSV> RSV_LIST = new List<RSV>();
  }
}
