/*
 * Serializes the scene graph object returned by SceneGraph.Get into compact JSON and returns it as
 * a string response.
 */
using BMCommon;
using HCP.SimpleJSON;
using System.Text;

namespace HCP.Requests
{
	public class GetSceneGraph : JobRequest
	{
		public GetSceneGraph(JSONClass json)
			: base(json)
		{
		}

		public override JobResponse Process()
		{
            SceneGraph root = SceneGraph.Get;

            JsonFx.Json.JsonWriterSettings settings = new JsonFx.Json.JsonWriterSettings();
            settings.PrettyPrint = false;

            StringBuilder stringBuilder = new StringBuilder();
            using (JsonFx.Json.JsonWriter writer = new JsonFx.Json.JsonWriter(stringBuilder, settings))
            {
                // What appears in the text depends on how the JSON writer handles the members of
                // SceneGraph.
                writer.Write(root);
            }
			return new Responses.StringResponse(stringBuilder.ToString());
		}
	}
}
