/// <summary>
/// Tells the player a package is cleared (see QuestionPopupHandler).
/// </summary>
public class PackageClearPopupHandler : QuestionPopupHandler
{
}
