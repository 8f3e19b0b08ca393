/*
 * Request body for one side-attribute class, holding a code, a name, an order sequence as a
 * double, and a use flag that starts empty.
 */
namespace GartaZa.data.model.Asp
{
    public class SetSideAttributeClass_Req
    {
        public double SDA_ORDER_SEQ { get; set; }
        public string SDA_CLS_CD { get; set; } = "";
        public string SDA_CLS_NM { get; set; } = "";
        public string USE_YN { get; set; } = "";

    }
}
