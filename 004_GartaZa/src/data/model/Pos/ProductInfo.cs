/*
 * Product record holding three class codes, a product code, name and type, a string VAT rate,
 * integer total, net and VAT sale amounts, a sequence, tax and use flags, and side-menu links
 * through SDA_CLS_CD and SDS_GRP_CD.
 */
namespace GartaZa.data.model.Pos
{
  public class ProductInfo
  {
    public string PROD_L1_CD { get; set; } = "";
    public string PROD_L2_CD { get; set; } = "";
    public string PROD_L3_CD { get; set; } = "";
    public string PROD_CD { get; set; } = "";
    public string PROD_NM { get; set; } = "";
    public string PROD_GB { get; set; } = "";
    public string VAT_RATE { get; set; } = "";

    public int SAL_TOT_AMT { get; set; }
    public int SAL_AMT { get; set; }
    public int SAL_VAT { get; set; }

    public int SEQ { get; set; }
    public string TAX_SW { get; set; } = "";
    public string UPD_DT { get; set; } = "";
    public string USE_YN { get; set; } = "";
    public string SVC_GB { get; set; } = "";
    public string TAX_YN { get; set; } = "";
    public string SIDE_MENU_YN { get; set; } = "";
    public string SDA_CLS_CD { get; set; } = "";
    public string SDS_GRP_CD { get; set; } = "";
    /// <summary>
    /// The minimum order quantity is a string, so callers must parse it before using it as a
    /// number.
    /// </summary>
    public string ORD_MIN_QTY { get; set; } = "";
  }
}
