using HCP.SimpleJSON;
using UnityEngine.SceneManagement;

namespace HCP.Requests
{
	public class LoadLevel : JobRequest
	{
		public string Name	{ get { return (string)Data["name"]; } }
		public string Index	{ get { return (string)Data["index"]; } }
		
		public LoadLevel(JSONClass json)
			: base(json)
		{
		}
		
		public override JobResponse Process()
		{
            // A non-empty name wins over the index.
            if (!string.IsNullOrEmpty(this.Name))
            {
                SceneManager.LoadScene(this.Name);
            }
            else
            {
                // The index comes as a string and loads the scene of that build index.
                SceneManager.LoadScene(int.Parse(this.Index));
            }

            return new Responses.StringResponse();
        }
	}
}
