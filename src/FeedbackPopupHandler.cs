/// <summary>
/// Asks for feedback by mail (see QuestionPopupHandler).
/// </summary>
public class FeedbackPopupHandler : QuestionPopupHandler
{
}
