/*
 * Answers the request with a StringResponse built without content and reads nothing from the
 * request.
 */
using HCP.SimpleJSON;
using UnityEngine;

namespace HCP.Requests
{
	public class GetInterstitialZones : JobRequest
	{
		public GetInterstitialZones(JSONClass json)
			: base(json)
		{
		}

		public override JobResponse Process()
		{
            return new Responses.StringResponse();
        }
	}
}
