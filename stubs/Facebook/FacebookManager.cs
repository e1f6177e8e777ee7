// Stand-in for the Facebook plugin's event hub (outside code): what the Facebook app answers arrives here; a test or the host reports it and the events carry it on.
using System;

public static class FacebookManager
{
    public static event Action sessionOpenedEvent;
    public static event Action<string> loginFailedEvent;
    public static event Action reauthorizationSucceededEvent;
    public static event Action<string> reauthorizationFailedEvent;
    public static event Action<bool> facebookComposerCompletedEvent;
    public static event Action<string> dialogCompletedWithUrlEvent;
    public static event Action<string> dialogFailedEvent;
    public static event Action<object> graphRequestCompletedEvent;
    public static event Action<string> graphRequestFailedEvent;

    public static void sessionOpened() => sessionOpenedEvent?.Invoke();
    public static void loginFailed(string error) => loginFailedEvent?.Invoke(error);
    public static void reauthorizationSucceeded() => reauthorizationSucceededEvent?.Invoke();
    public static void reauthorizationFailed(string error) => reauthorizationFailedEvent?.Invoke(error);
    public static void facebookComposerCompleted(bool didSucceed) => facebookComposerCompletedEvent?.Invoke(didSucceed);
    public static void dialogCompletedWithUrl(string url) => dialogCompletedWithUrlEvent?.Invoke(url);
    public static void dialogFailed(string error) => dialogFailedEvent?.Invoke(error);
    public static void graphRequestCompleted(object result) => graphRequestCompletedEvent?.Invoke(result);
    public static void graphRequestFailed(string error) => graphRequestFailedEvent?.Invoke(error);
}
