using HCP.SimpleJSON;

namespace HCP
{
    /// <summary>
    /// A job the remote-control tool asks of the game: built from the request's JSON, whose keys
    /// are read through <see cref="Data"/>, and answered by <see cref="Process"/>.
    /// </summary>
    public abstract class JobRequest
    {
        /// <summary>The request's JSON, read by key.</summary>
        protected JSONClass Data { get; private set; }

        protected JobRequest(JSONClass json)
        {
            this.Data = json;
        }

        /// <summary>Does the job and answers it.</summary>
        public abstract JobResponse Process();
    }
}
