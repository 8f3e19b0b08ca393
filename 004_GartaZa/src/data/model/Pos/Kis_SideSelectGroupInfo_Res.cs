/*
 * Response listing side-select groups, each entry holding only a group code, a name and a use
 * flag, all starting empty.
 */
using System.Collections.Generic;

namespace GartaZa.data.model.Pos
{
  public class GetSideSelectGroupInfo_Res 
  {
    public string VERSION { get; set; } = "";

    public string WORK_CD { get; set; } = "";

    public string ERROR_CD { get; set; } = "";

    public string ERROR_MSG { get; set; } = "";
    
    public int SETITEM_CNT { get; set; } = 0;
    
    public List<SideSelectGroupSetItemInfo> SETITEM_INFO = new List<SideSelectGroupSetItemInfo>();
  }

  public class SideSelectGroupSetItemInfo
  {
    public string SDS_GRP_CD { get; set; } = "";

    public string SDS_GRP_NM { get; set; } = "";

    public string USE_YN { get; set; } = "";
  }
  
}
