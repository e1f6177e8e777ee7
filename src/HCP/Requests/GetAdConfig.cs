/*
 * Answers a request by serializing the ad manager's current configuration and its zone list into
 * one compact JSON object, returned as a string response.
 */
using HCP.SimpleJSON;
using PriveLio.Promotion;
using System.Collections.Generic;
using System.Text;

namespace HCP.Requests
{
	public class GetAdConfig : JobRequest
	{
		public GetAdConfig(JSONClass json)
			: base(json)
		{
		}

		public override JobResponse Process()
		{
            Dictionary<string, object> data = new Dictionary<string, object>();

            data["config"] = AdManager.Config;
            // The zone list is written under its own top-level key, next to the full config
            // object.
            data["zoneList"] = AdManager.Config.zoneList;

            JsonFx.Json.JsonWriterSettings settings = new JsonFx.Json.JsonWriterSettings();
            settings.PrettyPrint = false;

            StringBuilder stringBuilder = new StringBuilder();
            using (JsonFx.Json.JsonWriter writer = new JsonFx.Json.JsonWriter(stringBuilder, settings))
            {
                writer.Write(data);
            }
			return new Responses.StringResponse(stringBuilder.ToString());
		}
	}
}
