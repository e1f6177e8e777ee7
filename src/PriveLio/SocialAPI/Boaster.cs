/*
 * Posts and likes on Facebook from coroutines that wait on static flags set by the Facebook
 * plugin's event handlers. The static constructor subscribes those handlers: success events set
 * fbDone, loginDone or reauthDone, and failure events set fbCancel. Each public method starts a
 * coroutine through TaskManager. Every post or like first runs coFacebookReadyForPublish, which
 * waits for login and reauthorization unless publish permission is on record, then sets fbInit.
 * Each coroutine then clears fbDone and fbCancel, checks them once a frame until one is set, and
 * passes the result to its callback through Platform.SafeCallback. All operations share one set of
 * flags.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

// +-----------------------------------------------------+
// | File Phrase( private thinking phrase with coroutine)|
// +-----------------------------------------------------+
//
//--- Facebook publish message ---
// coFacebookReadyForPublish -> coFacebookPostMessage
//
//---- Facebook publish photo ---
// coFacebookReadyForPublish -> coFacebookPostImage
//
namespace PriveLio.SocialAPI
{
    /****
         * Social Network API 나 Platform 의 API 를 활용하여 
    * 게임 내 소식을 홍보 및 Boasting 할때 사용하는 유틸리티 클레스 입니다.
    ****/
    public static class Boaster
    {
        
        /// <summary>
        /// Set once publishing setup succeeds and never cleared, so later ready checks return true
        /// without waiting.
        /// </summary>
        private static bool fbInit = false;
        /// <summary>
        /// Set by any failure handler; ends every wait loop.
        /// </summary>
        private static bool fbCancel = false;
        /// <summary>
        /// Set by success handlers; ends the post and like waits.
        /// </summary>
        private static bool fbDone = false;
        /// <summary>
        /// Read only through isPermissionExist, where null means no permission.
        /// </summary>
        private static List<string> permissions = null;
        /// <summary>
        /// Ends the first wait in coFacebookReadyForPublish when a session opens.
        /// </summary>
        private static bool loginDone = false;
        private static bool reauthDone = false;

        /// <summary>
        /// Hooks the handlers below to the Facebook plugin's events; a session or permission
        /// granted ends the login waits.
        /// </summary>
        static Boaster()
        {
            // These two lambdas end the login and reauthorization waits; the named handlers below
            // cover the other events.
            FacebookManager.sessionOpenedEvent += () => loginDone = true;
            FacebookManager.reauthorizationSucceededEvent += () => reauthDone = true;
            FacebookManager.loginFailedEvent += facebookLoginFailed;
            FacebookManager.reauthorizationFailedEvent += facebookReauthorizationFailed;
            FacebookManager.dialogFailedEvent += facebookDialogFailed;
            FacebookManager.facebookComposerCompletedEvent += facebookComposerCompleted;
            FacebookManager.dialogCompletedWithUrlEvent += facebookDialogCompletedWithUrl;
            FacebookManager.graphRequestCompletedEvent += facebookGraphRequestCompleted;
            FacebookManager.graphRequestFailedEvent += facebookGraphRequestFailed;
        }

        public static void FacebookReadyToPublish(System.Action <bool>callback)
        {
            TaskManager.StartCoroutine( coFacebookReadyForPublish(callback));
        }

        public static void FacebookPost(string message, string pictureUrl, System.Action<bool> callback = null)
        {
            TaskManager.StartCoroutine(coFacebookPostMessage(message, pictureUrl, callback));
        }

        public static void FacebookPostImage(Texture2D img, string message, System.Action<bool> callback = null)
        {
            // A null image fails at once with false, and no coroutine starts.
            if (null == img)
            {
                Debug.LogError("FacebookPostImage Fail : image is null");
                Platform.SafeCallback(callback, false);
                return;
            }
            TaskManager.StartCoroutine(coFacebookPostImage(message, img, callback));
        }

        public static void FacebookLikePage(string url, System.Action<bool> callback = null)
        {
            TaskManager.StartCoroutine(coFacebookLikePage(url, callback));
        }
  
        public static void Twit(string message, System.Action<bool> callback = null)
        {
        }
       
       
        private static bool isPermissionExist(string perm)
        {
            // A null list means no permissions, so the check is false.
            return permissions != null ? permissions.Contains(perm):false;
        }
        private static void buildPermissionList()
        {
        }
        private static IEnumerator coFacebookReadyForPublish(System.Action <bool> callback=null)
        {
            // Setup runs at most once; after it succeeds, callers get true without waiting.
            if (fbInit)
            {
                Platform.SafeCallback(callback, fbInit);
                yield break;
            }

            // Cleared so that a cancel from an earlier operation does not end these waits.
            fbCancel = false;
            fbDone = false;

            // Without publish permission on record, it waits for a session to open and then for
            // reauthorization; a cancel ends either wait early.
            if (!isPermissionExist("publish_actions"))
            {
                reauthDone = false;
                Platform.SetRecoverPoint("fb");
                loginDone = false;
                while (!loginDone && !fbCancel)
                    yield return 0;

                List<string> publishPermissions = new List<string>();
                publishPermissions.Add("publish_actions");
                while (!reauthDone && !fbCancel)
                    yield return 0;

                // A cancel leaves fbInit false, so the callback gets false and setup can be tried
                // again.
                if (fbCancel)
                {
                    Platform.SafeCallback(callback, fbInit);
                    yield break;
                }
                buildPermissionList();
            }

            fbInit = true;
            Platform.SafeCallback(callback, fbInit);
        }

        private static IEnumerator coFacebookLikePage(string url, System.Action<bool> callback)
        {
            // The setup coroutine runs nested on Platform.Info, and this one resumes only when it
            // ends.
            yield return Platform.Info.StartCoroutine(coFacebookReadyForPublish(null));
            if (!fbInit)
            {
                Platform.SafeCallback(callback, fbInit);
                yield break;
            }

            fbCancel = false;
            fbDone = false;
            // Any success event, whether dialog, composer or graph request, ends this wait,
            // because the flags are not tied to one request.
            while (!fbDone && !fbCancel)
                yield return 0;

            // The like reports fbDone while the message post reports !fbCancel. They differ only
            // if both flags are set: then the like gives true and the post gives false.
            Platform.SafeCallback(callback, fbDone);
        }

        private static IEnumerator coFacebookPostMessage(string message, string pictureUrl, System.Action<bool> callback)
        {
            yield return Platform.Info.StartCoroutine(coFacebookReadyForPublish(null));
            if (!fbInit)
            {
                Platform.SafeCallback(callback, fbInit);
                yield break;
            }

            fbCancel = false;
            fbDone = false;
            Platform.SetRecoverPoint("fb");
            while (!fbDone && !fbCancel)
                yield return 0;

            Platform.SafeCallback(callback, !fbCancel);
        }

        private static void facebookUploadImage(string message, Texture2D image, System.Action<string> callback)
        {
            // Encodes the texture as PNG and builds a multipart form holding the image, named
            // after the texture, and the message.
            byte[] imageBytes = image.EncodeToPNG();
            WWWForm form = new WWWForm();
            form.AddBinaryData("image", imageBytes, image.name + ".png");
            form.AddField("message", message);
        }

        private static IEnumerator coFacebookPostImage(string message, Texture2D image, System.Action<bool> callback)
        {
            yield return Platform.Info.StartCoroutine(coFacebookReadyForPublish(null));
            if (!fbInit)
            {
                Platform.SafeCallback(callback, fbInit);
                yield break;
            }

            string imageID = string.Empty;
            if (null != image)
            {
                fbCancel = false;
                fbDone = false;
                // The upload callback turns an empty id into a cancel and any other id into done,
                // and that ends the wait below.
                facebookUploadImage(message, image, (string _imageID) =>
                {
                    Debug.Log("_imageID  : " + _imageID);
                    if (_imageID != string.Empty)
                    {
                        imageID = _imageID;
                        fbCancel = false;
                        fbDone = true;
                    }
                    else
                    {
                        fbDone = false;
                        fbCancel = true;
                    }
                });
                while (!fbDone && !fbCancel)
                    yield return 0;
            }
            else
            {
                fbCancel = false;
                fbDone = false;
                // With no image it waits on the same flags as a message post.
                Platform.SetRecoverPoint("fb");
                while (!fbDone && !fbCancel)
                    yield return 0;
            }

            Platform.SafeCallback(callback, fbDone);
        }
     

        /// <summary>
        /// Each failure handler only logs and sets fbCancel; the waiting coroutine notices on its
        /// next frame.
        /// </summary>
        private static void facebookLoginFailed(string error)
        {
            Debug.Log("Facebook login failed: " + error);
            fbCancel = true;
        }

        private static void facebookReauthorizationFailed(string error)
        {
            Debug.Log("facebookReauthorizationFailed : " + error);
            fbCancel = true;
        }

        private static void facebookDialogFailed(string error)
        {
            Debug.Log("facebookDialogFailed: " + error);
            fbCancel = true;
        }

        private static void facebookComposerCompleted(bool didSucceed)
        {
            Debug.Log("facebookComposerCompletedEvent did succeed: " + didSucceed);
            // A composer result sets done on success and cancel otherwise, so either way the wait
            // ends.
            if (true == didSucceed)
                fbDone = true;
            else
                fbCancel = true;
        }

        private static void facebookDialogCompletedWithUrl(string url)
        {
            Debug.Log("facebookDialogCompletedWithUrl: " + url);
            // Any dialog completion counts as success, whatever the url.
            fbDone = true;
        }

        private static void facebookGraphRequestCompleted(object json)
        {
            Debug.Log("facebookGraphRequestCompleted succeed: " + json);
            // Any graph response counts as success; its content is only logged.
            fbDone = true;
          
        }

        private static void facebookGraphRequestFailed(string error)
        {
            Debug.Log("facebookGraphRequestFailed failed : " + error);
            fbCancel = true;
        }
  
        /// <summary>
        /// The Twitter handlers set twDone or twCancel in the same way the Facebook handlers set
        /// their flags.
        /// </summary>
        private static void twitterLoginFailed(string err)
        {
            Debug.Log("twitterLoginFailed : " + err);
            twCancel = true;
        }

        private static void twitterPostFailed(string err)
        {
            Debug.Log("twitterPostFailed : " + err);
            twCancel = true;
        }

        private static void twitterRequestSucceeded(object obj)
        {
            twDone = true;
        }

        private static void twitterPostSucceeded()
        {
            twDone = true;
        }


        private static bool twInit = false;
        private static bool twCancel = false;
        private static bool twDone = false;
        /// <summary>
        /// A sheet result sets done on success and cancel otherwise.
        /// </summary>
        private static void twitterSheetCompleted(bool success)
        {
            if (success == true)
            {
                twDone = true;
            }
            else
            {
                twCancel = true;
            }
        }
        
       
    }
}
