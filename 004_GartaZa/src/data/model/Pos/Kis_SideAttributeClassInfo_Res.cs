/*
 * Response listing side-attribute classes, each entry holding a sequence, a class code and name,
 * and a use flag.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.Pos
{
  public class GetSideAttributeClassInfo_Res 
  {
    public string VERSION { get; set; } = "";

    public string WORK_CD { get; set; } = "";

    public string ERROR_CD { get; set; } = "";

    public string ERROR_MSG { get; set; } = "";
    
    public int SETITEM_CNT { get; set; } = 0;
    
    public List<SideAttributeClassSetItemInfo> SETITEM_INFO = new List<SideAttributeClassSetItemInfo>();
    
  }

  public class SideAttributeClassSetItemInfo
  {
    /// <summary>
    /// The sequence is a double rather than an int and has no initializer, so it starts at 0.
    /// </summary>
    public double SDA_ORDER_SEQ { get; set; }

    public string SDA_CLS_CD { get; set; } = "";

    public string SDA_CLS_NM { get; set; } = "";

    public string USE_YN { get; set; } = "";
  }
  
}
