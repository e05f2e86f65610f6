// Part of the PEXShared stand-in: the weather update of several locations in one request.
// (Skeleton; filled in by the server issue.)
using System.Collections.Generic;
using PEXShared.Data;

namespace PEXShared.Server.Supercall
{
	public class SupercallWeather
	{
		LocationItem item;
		public SupercallWeather(LocationItem item) { this.item = item; }
		public LocationItem Item { get { return item; } }
	}

	public class SupercallProxyServer : ProxyServerBase
	{
		List<SupercallWeather> items = new List<SupercallWeather>();
		public List<SupercallWeather> Items { get { return items; } }
	}
}
