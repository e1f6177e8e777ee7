/*
 * Reports the boot time stored in player preferences as a compact one-key JSON string, reusing one
 * string builder per instance across calls.
 */
using HCP.SimpleJSON;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace HCP.Requests
{
	public class GetPlatformPerformance : JobRequest
	{
        private StringBuilder builder;

		public GetPlatformPerformance(JSONClass json)
			: base(json)
		{
		}

		public override JobResponse Process()
		{
			// A missing key reads as 0, which gives "0.00"; N2 rounds to two decimals.
			string boottime = string.Format("{0:N2}", PlayerPrefs.GetFloat("boottime", 0f));
            Dictionary<string, string> data = new Dictionary<string, string>();
            data["boottime"] = boottime;

            JsonFx.Json.JsonWriterSettings settings = new JsonFx.Json.JsonWriterSettings();
            settings.PrettyPrint = false;

            // A builder kept from an earlier call is emptied rather than reallocated.
            if (this.builder != null) { this.builder.Length = 0; }
            else { this.builder = new StringBuilder(); }
            
            using (JsonFx.Json.JsonWriter writer = new JsonFx.Json.JsonWriter(this.builder, settings))
            {
                writer.Write(data);
            }
			return new Responses.StringResponse(this.builder.ToString());
		}
	}
}
