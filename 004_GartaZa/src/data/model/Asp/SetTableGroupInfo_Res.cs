namespace GartaZa.data.model.Asp
{
    /// <summary>
    /// Has no fields; only the response type is needed.
    /// </summary>
    public class SetTableGroupInfo_Res
    {

    }
}
