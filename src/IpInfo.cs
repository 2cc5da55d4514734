/// <summary>IPアドレス情報</summary>
public class IpInfo
{
	/// <summary>
	/// Each field, lat and lon included, is a string that starts as null, so a value never set
	/// stays null.
	/// </summary>
	public string status = null;
	public string country = null;
	public string countryCode = null;
	public string region = null;
	public string regionName = null;
	public string city = null;
	public string zip = null;
	public string lat = null;
	public string lon = null;
	public string timezone = null;
	public string isp = null;
	public string org = null;
	public string query = null;
}
