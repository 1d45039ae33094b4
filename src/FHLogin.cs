using UnityEngine;
 
public enum LoginType
{
	/// <summary>
	/// Values skip 2. Stored or sent values must keep these numbers.
	/// </summary>
	Normal = 0, //Khi login bằng acount đã đăng kí trong app
	Facebook = 1, //Login bằng facebook (Kiểm tra player đã đăng kí chưa, chưa cho đk mới)
	System = 3, //Login bằng máy (Kiểm tra tồn tại deviceid nếu chưa cho đk mới)
	KJClub = 4
}

public enum SystemLoginType
{
	/// <summary>
	/// Choice made for System login: use the existing account, or register a new one.
	/// </summary>
	Login = 0,
	Register,
}
