/*
 * Response listing side-attribute codes; each entry holds a group number and name, an item code,
 * three integers for quantity, sequence and maximum quantity, a use flag, and an attribute code,
 * class code and name.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.Pos
{
  public class GetSideAttributeCodeInfo_Res 
  {
    public string VERSION { get; set; } = "";

    public string WORK_CD { get; set; } = "";

    public string ERROR_CD { get; set; } = "";

    public string ERROR_MSG { get; set; } = "";
    
    public int SETITEM_CNT { get; set; } = 0;
    
    public List<SideAttributeCodeSetItemInfo> SETITEM_INFO = new List<SideAttributeCodeSetItemInfo>();
    
  }

  public class SideAttributeCodeSetItemInfo
  {
    public string GROUP_NO { get; set; } = "";

    public string GROUP_NM { get; set; } = "";

    public string PROD_I_CD { get; set; } = "";

    public int QTY { get; set; } = 0;

    public int SEQ { get; set; } = 0;

    public int QTY_MAX { get; set; } = 0;

    public string USE_YN { get; set; } = "";

    public string SDA_CD { get; set; } = "";

    /// <summary>
    /// Shares its name with the class code in SideAttributeClassSetItemInfo and ProductInfo.
    /// </summary>
    public string SDA_CLS_CD { get; set; } = "";

    public string SDA_NM { get; set; } = "";

  }
}
