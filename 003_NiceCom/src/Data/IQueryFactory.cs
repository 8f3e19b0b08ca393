namespace Nice.Com.Data;

/// <summary>
/// Builds SQL text per database dialect, so callers never write vendor-specific syntax.
/// </summary>
public interface IQueryFactory {
    /// <summary>
    /// Select문 작성 함수
    /// </summary>
    string CreateQuery_Select(string[] table, string[] select, string where, string[] group, string[] order);

    /// <summary>
    /// Select Count(*) 문 작성 함수
    /// </summary>
    string CreateQuery_Select_Count(string query);
    
    /// <summary>
    /// Select문 작성 함수(Paging)
    /// </summary>
    string CreateQuery_Select_Paging(string query, string order, int t_rowCnt, int rowCnt, int pageNo);

    /// <summary>
    /// 입력문 작성 함수
    /// </summary>
    string CreateQuery_Insert(string table, string[] insert, string insert2);

    /// <summary>
    /// 수정문 작성 함수
    /// </summary>
    string CreateQuery_Update(string table, string[] update, string update2, string where);

    /// <summary>
    /// 삭제문 작성 함수
    /// </summary>
    string CreateQuery_Delete(string table, string where);

    /// <summary>
    /// 현재시각 얻기 함수
    /// </summary>
    string CreateQuery_DateTime();
}
