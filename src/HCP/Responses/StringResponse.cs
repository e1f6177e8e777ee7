namespace HCP.Responses
{
    /// <summary>
    /// An answer made of one string (empty when the job has nothing to tell).
    /// </summary>
    public class StringResponse : JobResponse
    {
        private readonly string text;

        public StringResponse(string text = "")
        {
            this.text = text;
        }

        public override string ToString()
        {
            return this.text;
        }
    }
}
