/*
 * Request with preset version and work code, an integer floor defaulting to 1, and a table number
 * and name that start empty.
 */
namespace GartaZa.data.model.Pos
{
	public class GetTableInfo_Req 
	{
		public string VERSION { get; set; } = "0010";

		public string WORK_CD { get; set; } = "4000";

		public int FLOOR { get; set; } = 1;


		public string TBL_NO { get; set; } = "";

		public string TBL_NM { get; set; } = "";
	}
}
