namespace RALNEZO.CommLib
{
	/// <summary>
	/// The numbered return codes of the data-access classes (the back ends also return them as plain numbers).
	/// </summary>
	public enum ErrorCode
	{
		E_SUCCESS = 0,
		E_DB = 101,					// 操作数据库失败
		E_UPDATE_FAILED = 102,		// 没有记录被写入
		E_ELEMENT_EXISTED = 103,	// 记录已经存在
		E_PARAM_NULL = 151,			// 参数为空
		DB = E_DB,
		DB_INSERT = E_UPDATE_FAILED,
		DB_TOKEN_EXIST = E_ELEMENT_EXISTED
	}
}
