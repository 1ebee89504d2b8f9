/*
 * Wraps the Facebook SDK for login, logout, feed sharing and app invites, and reports share and
 * invite outcomes through OnShared and OnRequested. InitializeFB must run first, because the login
 * calls check FB.IsInitialized. The share fields start as defaults, and InitializeValue replaces
 * them with config values; the hub calls it once remote config is ready.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

public class LSFacebook
{
    /// <summary>
    /// These are invoked with true on success and false on error or cancel; the handlers call
    /// Invoke directly, so each needs a subscriber before any share or request finishes.
    /// </summary>
    public Action<bool> OnShared;
    public Action<bool> OnRequested;

    private string feedTo = string.Empty;
    private string feedLink = "https://developers.facebook.com/";
    private string feedTitle = "Test Title";
    private string feedCaption = "Test Caption";
    private string feedDescription = "Test Description";
    private string feedImage = "http://i.imgur.com/zkYlB.jpg";
    private string feedMediaSource = string.Empty;

    private string messageInvite = "I Just got new best points! Can you beat it?";

    public LSFacebook()
    {
    }

    public void InitializeValue()
    {
        // Title and caption both take the same share caption, and the description is fixed text.
        feedLink = LSValueConfigs.LSFbConfig.m_shareLink;
        feedTitle = LSValueConfigs.LSFbConfig.m_shareCap;
        feedCaption = LSValueConfigs.LSFbConfig.m_shareCap;
        feedDescription = "Let's, Play with me!";
        feedImage = LSValueConfigs.LSFbConfig.m_shareImage;
    }

    public void InitializeFB()
    {
        // OnInitComplete runs once the SDK is ready; OnHideUnity gets false when Facebook UI
        // covers the game and true when the game shows again.
        FB.Init(OnInitComplete, OnHideUnity);
    }

    private void OnInitComplete() {
        string logMessage = string.Format("OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",
           FB.IsLoggedIn,
           FB.IsInitialized);
        LSDebug.Log("LS Fb", logMessage);
        // A token is present here when a session from an earlier login is still valid.
        if (AccessToken.CurrentAccessToken != null)
        {
            LSDebug.Log("LS Fb", AccessToken.CurrentAccessToken.ToString());
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        LSDebug.Log("LS Fb", string.Format("Success Response: OnHideUnity Called {0}\n", isGameShown));
        LSDebug.Log("LS Fb", "Is game shown: " + isGameShown);
    }

    public void CallFBLogin()
    {
        // The call is ignored when the user is already logged in or the SDK is not ready yet.
        if (!FB.IsLoggedIn && FB.IsInitialized)
        {
            List<string> _perms = new List<string>();
            _perms.Add("public_profile");
            _perms.Add("email");

            FB.LogInWithReadPermissions(_perms, LoginHandleResult);
        }
    }

    public void CallFBLoginForPublish()
    {
        if (!FB.IsLoggedIn && FB.IsInitialized)
        {
            List<string> _perms = new List<string>();
            _perms.Add("publish_actions");
            // Publish permissions are requested in their own login, apart from the read
            // permissions.
            FB.LogInWithPublishPermissions(_perms, LoginHandleResult);
        }
    }

    public void CallFBLogout()
    {
        if (FB.IsLoggedIn && FB.IsInitialized)
        {
            FB.LogOut();
        }
    }

    /// <summary>
    /// Only logs the outcome. Checks run in this order: error, then cancel, then a non-empty raw
    /// result counts as success.
    /// </summary>
    protected void LoginHandleResult(IResult result)
    {
        if (result == null)
        {
            LSDebug.Log("LS Fb", " Login:: Null Response\n");
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error))
        {
            LSDebug.Log("LS Fb", " Login:: Error - Check log for details");
        }
        else if (result.Cancelled)
        {
            LSDebug.Log("LS Fb", " Login:: Cancelled - Check log for details");
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            LSDebug.Log("LS Fb", " Login:: Success - Check log for details");
        }
        else
        {
            LSDebug.Log("LS Fb", " Login:: Empty Response\n");
        }

        LSDebug.Log("LS Fb", " Login:: " + result.ToString());
    }

    public bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    public void CallShare()
    {

        // The login started here is asynchronous, so FeedShare runs at once without waiting for
        // its result.
        if (!IsLoggedIn())
        {
            CallFBLogin();
        }

        // An empty link or image passes null so the SDK leaves it out; a malformed non-empty value
        // makes new Uri throw UriFormatException.
        FB.FeedShare(
            feedTo,
            string.IsNullOrEmpty(feedLink) ? null : new Uri(feedLink),
            feedTitle,
            feedCaption,
            feedDescription,
            string.IsNullOrEmpty(feedImage) ? null : new Uri(feedImage),
            feedMediaSource,
            ShareHandleResult
        );
    }

    /// <summary>
    /// A result with no error, no cancel and an empty raw result invokes no callback, so listeners
    /// get no answer for it.
    /// </summary>
    protected void ShareHandleResult(IResult result)
    {
        if (!string.IsNullOrEmpty(result.Error)) {
            OnShared.Invoke(false);
            LSDebug.Log("LS Fb", " Share:: Error - Check log for details");
        }
        else if (result.Cancelled) {
            LSDebug.Log("LS Fb", " Share::Cancelled - Check log for details");
            OnShared.Invoke(false);
        }
        else if (!string.IsNullOrEmpty(result.RawResult)) {
            OnShared.Invoke(true);
            LSDebug.Log("LS Fb", " Share:: Success - Check log for details");
        }

        LSDebug.Log("LS Fb", " Share:: " + result.ToString());
    }

    public void CallRequest()
    {
        // With recipients and filters left null, the dialog lets the user choose which friends to
        // invite.
        FB.AppRequest(
            messageInvite,
            null,
            null,
            null,
            null,
            string.Empty,
            string.Empty,
            RequestHandleResult
        );

    }

    public void CallRequestAppUsers()
    {
        // Limits the dialog to friends who already use the app; CallRequestAppNonUsers below does
        // the opposite.
        List<object> filters = new List<object>() { "app_users" };
        FB.AppRequest(
            messageInvite,
            null,
            filters,
            null,
            0,
            string.Empty,
            string.Empty,
            RequestHandleResult
        );
    }

    public void CallRequestAppNonUsers()
    {
        List<object> filters = new List<object>() { "app_non_users" };
        FB.AppRequest(
            messageInvite,
            null,
            filters,
            null,
            0,
            string.Empty,
            string.Empty,
            RequestHandleResult
        );
    }

    /// <summary>
    /// Follows the same outcome rules as ShareHandleResult, but reports through OnRequested.
    /// </summary>
    protected void RequestHandleResult(IResult result)
    {
        if (!string.IsNullOrEmpty(result.Error)) {
            OnRequested.Invoke(false);
            LSDebug.Log("LS Fb", " Request:: Error - Check log for details");
        }
        else if (result.Cancelled) {
            LSDebug.Log("LS Fb", " Request:: Cancelled - Check log for details");
            OnRequested.Invoke(false);
        }
        else if (!string.IsNullOrEmpty(result.RawResult)) {
            OnRequested.Invoke(true);
            LSDebug.Log("LS Fb", " Request:: Success - Check log for details");
        }

        LSDebug.Log("LS Fb", " Request:: " + result.ToString());
    }
}
