// Part of the weather server stand-in: the page express30_ski_reports.php with cmd=w_ski, the search
// for a ski resort by the name in p2. Fields are separated by "~". A name that is a resort's (case
// aside) gets START~<request id>~vdx~vdx.fill~match~ and the resort's 23 report fields (in the
// order of Supercall.SkiReport); any other gets START~<request id>~vdx~vdx.fill~mismatch~delim<N>~
// and N candidates, the resorts whose names hold the text, as code~country~name~state~.
using System;
using System.Collections.Specialized;
using System.Text;
using System.Threading;

namespace WeatherServer
{
	public class SkiReports
	{
		readonly Atlas atlas;
		int requests;

		public SkiReports(Atlas atlas)
		{
			this.atlas = atlas;
		}

		public Reply Answer(NameValueCollection query)
		{
			string units = query["units"], name = (query["p2"] ?? string.Empty).Trim();
			if (query["cmd"] != "w_ski" || (units != "English" && units != "Metric"))
				return Reply.Text("BAD REQUEST.", 400);
			StringBuilder reply = new StringBuilder("START~" + Interlocked.Increment(ref requests) + "~vdx~vdx.fill~");
			Resort resort = atlas.FindResort(name, string.Empty);
			if (resort != null)
			{
				reply.Append("match~");
				// The reply carries no unit and the channel reads it as inches.
				foreach (string[] field in Supercall.SkiReport(resort, new Units(false), DateTime.Now))
					reply.Append(field[1].Replace('~', '-')).Append('~');
				return Reply.Text(reply.ToString());
			}
			StringBuilder candidates = new StringBuilder();
			int count = 0;
			foreach (Resort r in atlas.Resorts)
			{
				if (r.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
				{
					candidates.Append(r.Code + "~" + r.Country + "~" + r.Name + "~" + r.State + "~");
					count++;
				}
			}
			return Reply.Text(reply.Append("mismatch~delim" + count + "~").Append(candidates).ToString());
		}
	}
}
