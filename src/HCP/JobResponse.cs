namespace HCP
{
    /// <summary>
    /// The answer to a <see cref="JobRequest"/>, sent back to the tool as its text.
    /// </summary>
    public abstract class JobResponse
    {
    }
}
