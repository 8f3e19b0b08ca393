/*
 * Request carrying a list of reservation entries; the RSV type declared here is also the element
 * type of GetReservInfo_Res.RSV_LIST.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.FromTablet
{
  public class ChangeReservInfo_Req
  {
    public string VERSION { get; set; } = "0010";
    public string WORK_CD { get; set; } = "N670";
    public List<RSV> RSV_LIST { get; set; } = new List<RSV>();
  }

  public class RSV
  {
    /// <summary>
    /// RSV strings have no initializer and stay null until set.
    /// </summary>
    public string TBL_NO { get; set; }
    public string TBL_NM { get; set; }
    public string RSV_TM { get; set; }
    public string CUS_NM { get; set; }
    public string SCR_TM { get; set; }
    public string RSV_OP { get; set; }
    public string EAB_FG { get; set; }
    public string RSV_PK { get; set; }
  }
}
