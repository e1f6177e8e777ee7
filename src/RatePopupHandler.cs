/// <summary>
/// Asks for a rating (see QuestionPopupHandler).
/// </summary>
public class RatePopupHandler : QuestionPopupHandler
{
}
