/*
 * Parses one response's JSON text into a Rootobject with Json.NET; malformed input throws, which
 * LoadSourceData catches.
 */
using Newtonsoft.Json;

namespace Common.Business.ReWe.ML.Business.Download.EtlHandler
{
	public class CoraixxResponseReader
	{
		public static Rootobject Deserialize(string jsonResponsePerBuchung)
		{
			var settings = new JsonSerializerSettings { DateFormatString = "dd.MM.yyyy", Formatting = Formatting.Indented };

			return JsonConvert.DeserializeObject<Rootobject>(jsonResponsePerBuchung, settings);
		}
	}
}
