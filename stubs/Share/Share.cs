// Stand-in for the BMCommon share SDK (outside code): records the calls and logs them.
namespace BMCommon
{
    public static class Share
    {
        /// <summary>How many times the feedback mail was asked for.</summary>
        public static int SendFeedbackCount;

        public static void SendFeedback()
        {
            SendFeedbackCount++;
            UnityEngine.Debug.Log("Share.SendFeedback");
        }
    }
}
