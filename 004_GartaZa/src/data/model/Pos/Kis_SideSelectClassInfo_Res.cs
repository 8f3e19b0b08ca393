/*
 * Response listing side-select classes; each entry holds a group number and name, a product code,
 * integer quantity, sequence and maximum quantity, use and kiosk flags, and a select-group code
 * and name plus a class code.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.Pos 
{
  public class GetSideSelectClassInfo_Res 
  {
    public string VERSION { get; set; } = "";

    public string WORK_CD { get; set; } = "";

    public string ERROR_CD { get; set; } = "";

    public string ERROR_MSG { get; set; } = "";
    
    public int SETITEM_CNT { get; set; } = 0;
    
    public List<SideSelectClassSetItemInfo> SETITEM_INFO = new List<SideSelectClassSetItemInfo>();
  }

  public class SideSelectClassSetItemInfo
  {
    public string GROUP_NO { get; set; } = "";

    public string GROUP_NM { get; set; } = "";

    public string PROD_CD { get; set; } = "";

    public int QTY { get; set; } = 0;

    public int SEQ { get; set; } = 0;

    public int QTY_MAX { get; set; } = 0;

    public string USE_YN { get; set; } = "";

    public string KIOSK_USE_FG { get; set; } = "";

    /// <summary>
    /// Shares its name with the group code in SideSelectGroupSetItemInfo and ProductInfo.
    /// </summary>
    public string SDS_GRP_CD { get; set; } = "";

    public string SDS_GRP_NM { get; set; } = "";

    public string SDS_CLS_CD { get; set; } = "";

  }
  
  
  
  
  
}
