/*
 * Runs the mobile support-request calls against the Syravo server as Unity coroutines: adding a
 * comment, creating a request, listing requests, fetching comments, fetching requests by token,
 * showing one request, uploading a file, rating satisfaction and downloading an attachment image.
 * Apart from Upload, each call is split in two. A public entry coroutine stores its arguments in
 * fields of this component and asks the auth handler for a token, and when the handler calls back,
 * a private one-argument method starts the worker coroutine with those stored values. The worker
 * builds the request through ApiClient.PrepareRequest, sends it, parses the JSON with JsonUtility
 * and hands one SyravoResponse to the caller's callback. Most calls retry a JWT-mode 401 once
 * through a fresh GetAuth run, and the failed attempt then ends without calling back. Init has to
 * run first, because it sets the base path and supplies the core whose settings give the auth
 * mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Syravo.Common;
using Syravo.Internal.Models.Common;
using Syravo.Internal.Models.Core;
using Syravo.Internal.Models.Support;

namespace Syravo.APIs
{
    /// <summary>
    /// Holds one pending set of arguments per call kind. An entry coroutine writes them, and the
    /// matching private auth callback reads them back when the token arrives. A second call of one
    /// kind made before the first one's token arrives therefore replaces what the first one stored,
    /// and any later callback run uses the newer values.
    /// </summary>
    public class RequestApi : MonoBehaviour, IRequestApi
    {
        /// <summary>
        /// Callback of the latest AddComment call. The first worker run reads it through the
        /// private AddComment(authResponse), and the retry run reads it again.
        /// </summary>
        private Action<SyravoResponse<RequestResponse>> addCommentResult;
        /// <summary>
        /// Attachment of the latest GetImage call; its ContentUrl is the full address that gets
        /// fetched.
        /// </summary>
        private Attachment attachmentGetImage;
        private Attachment attachmentUpload;
        /// <summary>
        /// Starts from the configured default and is replaced by the core's connection URL in Init.
        /// Each endpoint path except GetImage's is appended to it.
        /// </summary>
        private string basePath = Configuration.BasePath;
        /// <summary>
        /// Client-Identifier values of the pending calls, one per call kind; a null value means the
        /// header is left out.
        /// </summary>
        private string clientIdentifierAddComment;
        private string clientIdentifierCreateRequest;
        private string clientIdentifierGetAllRequests;
        private string clientIdentifierGetImage;
        private string clientIdentifierGetManyRequests;
        private string clientIdentifierSatisfactionRating;
        private string clientIdentifierUpload;
        /// <summary>
        /// Callback of the latest CreateRequest call, read back by the private CreateRequest
        /// overload for the first attempt and the retry.
        /// </summary>
        private Action<SyravoResponse<RequestResponse>> createRequestResult;
        /// <summary>
        /// Assigned nowhere in this class; Upload takes its filename as a parameter and needs no
        /// stored state.
        /// </summary>
        private string filenameUpload;
        private Action<SyravoResponse<RequestsResponse>> getAllRequestsResult;
        private Action<SyravoResponse<CommentsResponse>> getCommentsResult;
        /// <summary>
        /// Callback of the latest GetImage call, used by both the first run and a JWT retry.
        /// </summary>
        private Action<SyravoResponse<Texture2D>> getImageResult;
        private Action<SyravoResponse<RequestsResponse>> getManyRequestsResult;
        private Action<SyravoResponse<RequestResponse>> getRequestResult;
        private string idAddComment;
        private string idGetComments;
        private string idGetRequest;
        /// <summary>
        /// Sideload lists passed as the include query value of the list and show calls.
        /// </summary>
        private string includeGetAllRequests;
        private string includeGetManyRequests;
        private string includeGetRequest;
        private string requestIdSatisfactionRating;
        private Action<SyravoResponse<CustomerSatisfactionRating>> satResult;
        /// <summary>
        /// Optional lower bound for GetComments; null leaves the since filter off the path.
        /// </summary>
        private DateTime? sinceGetComments;
        private string statusGetAllRequests;
        private string statusGetManyRequests;
        /// <summary>
        /// Comma-separated request tokens of the pending GetManyRequests call.
        /// </summary>
        private string tokensGetManyRequests;
        private Action<SyravoResponse<UploadResponse>> uploadResult;
        private string userAgentAddComment;
        private string userAgentCreateRequest;
        private string userAgentGetAllRequests;
        private string userAgentGetComments;
        private string userAgentGetImage;
        private string userAgentGetManyRequests;
        private string userAgentGetRequest;
        private string userAgentSatisfactionResult;
        private string userAgentUpload;
        /// <summary>
        /// Set by the constructor and replaced by Init. It hands out tokens through GetAuth and
        /// holds the stored user info that a 401 deletes.
        /// </summary>
        private SyravoAuthHandler syravoAuthHandler;
        /// <summary>
        /// Null until Init runs. The workers read syravoSettings.Core.Authentication from it, so
        /// reading the auth mode before Init throws a NullReferenceException.
        /// </summary>
        private Syravo.Common.SyravoCore syravoCore;
        /// <summary>
        /// Whether the pending GetImage call sends the bearer token and lets a failed sign-in stop
        /// it.
        /// </summary>
        private bool getImageUseAuthentication;
        /// <summary>
        /// Set when a call of that kind has started its one retry after a 401; a new call clears it.
        /// </summary>
        private bool retriedAddComment;
        private bool retriedCreateRequest;
        private bool retriedGetAllRequests;
        private bool retriedGetComments;
        private bool retriedGetRequest;
        private bool retriedSatisfactionRating;
        private bool retriedGetImage;
        /// <summary>
        /// Request bodies kept for the auth callbacks. They are serialized only when the worker
        /// runs, so changes made to these objects in between are what gets sent.
        /// </summary>
        private UpdateRequestWrapper wrapperAddComment;
        private CreateRequestWrapper wrapperCreateRequest;
        private CustomerSatisfactionRatingWrapper _wrapperCustomerSatisfactionRating;

        /// <summary>
        /// Stores the auth handler. Init later overwrites it, together with the core and the base
        /// path.
        /// </summary>
        public RequestApi(SyravoAuthHandler syravoAuthHandler)
        {
            this.syravoAuthHandler = syravoAuthHandler;
        }

        /// <summary>
        /// Add a comment to a request
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="id">The  id of the request.</param>
        /// <param name="wrapper"></param> (optional)
        /// <param name="clientIdentifier">Client identifier e.g. Mozilla/5.0 or SyravoMobileSDK/2.0.4</param>
        /// <param name="userAgent">User agent e.g. ApiExample/1.0.2</param>
        /// <returns>RequestResponse</returns> (optional)
        public IEnumerator AddComment(Action<SyravoResponse<RequestResponse>> callback, string id, UpdateRequestWrapper wrapper, string clientIdentifier, string userAgent)
        {
            // Kept for the private AddComment overload, which GetAuth calls with the sign-in
            // result; the worker is then started from these fields.
            addCommentResult = callback;
            idAddComment = id;
            wrapperAddComment = wrapper;
            clientIdentifierAddComment = clientIdentifier;
            userAgentAddComment = userAgent;
            retriedAddComment = false;
            // The method group resolves to the private one-argument AddComment, so the worker
            // starts only after GetAuth reports back. False marks a first attempt; the retry path
            // passes true.
            StartCoroutine(syravoAuthHandler.GetAuth(AddComment, false));
            // The entry coroutine ends after one frame; the outcome arrives only through the
            // callback.
            yield return null;
        }

        /// <summary>
        /// Sends the comment once a token is known, as a PUT to the request with the last comment
        /// included in the reply. With JWT authentication, a 401 deletes the stored user info and
        /// starts a fresh sign-in. That attempt is then abandoned without calling back, because the
        /// retry run reports the result instead. A call retries once; the retry's own 401 reaches
        /// the callback as an auth error.
        /// </summary>
        public IEnumerator AddComment(
            SyravoResponse<SyravoAuthenticatedUser> authResponse,
            Action<SyravoResponse<RequestResponse>> callback,
            string id,
            UpdateRequestWrapper wrapper,
            string clientIdentifier,
            string userAgent)
        {
            // Collects every outcome of this run. Each path below ends in at most one callback
            // invocation.
            var result = new SyravoResponse<RequestResponse>();
            UnityWebRequest www = null;

            try
            {
                // create path and map variables
                var path = "/api/mobile/requests/{id}.json?include=last_comment";

                // query params
                var queryParams = new Dictionary<string, string>();

                // form params
                var formParams = new List<KeyValuePair<String, String>>();

                var headerParams = new Dictionary<string, string>();
                var fileParams = new Dictionary<string, object>();
                object bodyObject = null;
                string postBody = null;
                // The PUT body is JSON, and this value goes in the content-type argument of
                // PrepareRequest.
                var contentType = "application/json";

                if (!authResponse.IsError)
                {
                    // A successful sign-in without a token still sends the request, only without
                    // an Authorization header.
                    if (authResponse.Result.AccessToken != null)
                        headerParams.Add("Authorization", String.Format("Bearer {0}", authResponse.Result.AccessToken));

                    // Keyed 'id' to match the {id} placeholder in the path template; a null id
                    // adds no entry.
                    if (id != null) queryParams.Add("id", Configuration.ParameterToString(id)); // path parameter
                    if (clientIdentifier != null) headerParams.Add("Client-Identifier", Configuration.ParameterToString(clientIdentifier));
                    if (userAgent != null) headerParams.Add("User-Agent", Configuration.ParameterToString(userAgent));
                    // JsonUtility writes only the wrapper's Unity-serializable fields; a null
                    // wrapper leaves the body empty.
                    if (wrapper != null) postBody = JsonUtility.ToJson(wrapper); // http body (model) parameter	    

                    // make the HTTP request
                    www = ApiClient.PrepareRequest(
                        basePath + path, "PUT", formParams, postBody, headerParams, fileParams,
                        bodyObject, queryParams, contentType, syravoCore);
                }
                else
                {
                    // A failed sign-in skips the network call, and the callback receives the
                    // handler's error flagged as an auth error.
                    result.IsError = true;
                    result.ErrorResponse = authResponse.ErrorResponse;
                    result.ErrorResponse.IsAuthError = true;
                }
            }
            catch (Exception e)
            {
                // An exception while preparing the request is passed to CheckErrorAndAssign with
                // its message and no web request; the IsError check below then decides whether
                // anything is sent.
                SyravoUtils.CheckErrorAndAssign<RequestResponse>(null, e.Message, result);
            }

            if (!result.IsError)
            {
                // Suspends the coroutine until the PUT finishes.
                yield return www.SendWebRequest();

                try
                {
                    // Fills IsError and ErrorResponse from the finished request; the status checks
                    // below read what it sets.
                    SyravoUtils.CheckErrorAndAssign<RequestResponse>(www, "", result);

                    if (!result.IsError)
                    {
                        var text = www.downloadHandler.text;
                        // JsonUtility fills only the fields declared on RequestResponse. A body
                        // that is not valid JSON throws, and the catch below turns that into an
                        // error result.
                        var val = JsonUtility.FromJson<RequestResponse>(text);

                        result.Result = val;
                    }
                    else
                    {
                        if (result.ErrorResponse != null && result.ErrorResponse.IsHttpError &&
                            result.ErrorResponse.Status == 401)
                        {
                            // The stored user info is deleted on any 401, in every auth mode,
                            // before the retry is decided.
                            syravoAuthHandler.DeleteUserInfo();
                            if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Jwt.Value && !retriedAddComment)
                            {
                                retriedAddComment = true;
                                // The retry reads the arguments stored by the entry call, not this
                                // run's parameters, because the private AddComment takes them from
                                // the fields.
                                StartCoroutine(syravoAuthHandler.GetAuth(AddComment, true));
                                yield break;
                            }

                            // Outside JWT mode, or once the call's one retry is spent, the 401 is
                            // passed to the callback flagged as an auth error.
                            result.ErrorResponse.IsAuthError = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from checking or parsing become an error result rather than
                    // escaping the coroutine, so the callback below still runs.
                    SyravoUtils.CheckErrorAndAssign<RequestResponse>(null, e.Message, result);
                }

                // Also covers a 401 whose handling threw after the retry had started: a JWT-mode 401
                // not handed on as an auth error is left to the retry, so the callback is not
                // invoked twice.
                if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Jwt.Value && result.IsError && result.ErrorResponse.IsHttpError)
                {
                    if (result.ErrorResponse.Status == 401 && !result.ErrorResponse.IsAuthError) yield break;
                }
                // Reached for a success, a non-401 error, a 401 already marked as an auth error,
                // or an error raised outside the HTTP check.
                callback.Invoke(result);
            }
            else
                callback.Invoke(result);
            // Keeps this an iterator that yields once after the callback; nothing follows it.
            yield return null;
        }

        /// <summary>
        /// Create a request
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="wrapper"></param> (optional)
        /// <param name="clientIdentifier">Client identifier e.g. Mozilla/5.0 or SyravoMobileSDK/2.0.4</param>
        /// <param name="userAgent">User agent e.g. ApiExample/1.0.2</param>
        /// <returns>RequestResponse</returns> (optional)
        public IEnumerator CreateRequest(Action<SyravoResponse<RequestResponse>> callback, CreateRequestWrapper wrapper, string clientIdentifier, string userAgent)
        {
            // Kept for the private CreateRequest overload that GetAuth calls once a token is
            // known.
            createRequestResult = callback;
            wrapperCreateRequest = wrapper;
            clientIdentifierCreateRequest = clientIdentifier;
            userAgentCreateRequest = userAgent;

            // Only a wrapper with both a request and a requester reaches the anonymous identity
            // step; any other wrapper, or none, goes straight to GetAuth.
            if (wrapper != null)
            {
                if (wrapper.Request != null)
                {
                    if (wrapper.Request.Requester != null)
                    {
                        // This reads syravoCore before any token is requested, so Init must have
                        // run before CreateRequest is called.
                        if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Anonymous.Value)
                        {
                            // In anonymous mode the requester's email and name are stored on the
                            // auth handler before the token is requested; other modes leave the
                            // handler's identity untouched.
                            syravoAuthHandler.SetUserEmail(wrapper.Request.Requester.Email);
                            syravoAuthHandler.SetUserName(wrapper.Request.Requester.Name);
                        }
                    }
                }
            }

            retriedCreateRequest = false;
            // Starts the sign-in; the private CreateRequest overload then launches the worker with
            // the stored wrapper and headers.
            StartCoroutine(syravoAuthHandler.GetAuth(CreateRequest, false));

            yield return null;
        }

        /// <summary>
        /// Posts the new request as JSON to requests.json once a token is known. Its 401 handling
        /// matches AddComment's: the user info is deleted, JWT mode retries once and the failed
        /// first run stays silent, and otherwise the callback receives an auth error.
        /// </summary>
        public IEnumerator CreateRequest(
            SyravoResponse<SyravoAuthenticatedUser> authResponse,
            Action<SyravoResponse<RequestResponse>> callback,
            CreateRequestWrapper wrapper,
            string clientIdentifier,
            string userAgent)
        {            
            var result = new SyravoResponse<RequestResponse>();
            UnityWebRequest www = null;

            try
            {
                // create path and map variables
                var path = "/api/mobile/requests.json";

                // query params
                var queryParams = new Dictionary<string, string>();

                // form params
                var formParams = new List<KeyValuePair<String, String>>();

                var headerParams = new Dictionary<string, string>();
                var fileParams = new Dictionary<string, object>();
                object bodyObject = null;
                string postBody = null;
                var contentType = "application/json";

                if (!authResponse.IsError)
                {
                    if (authResponse.Result.AccessToken != null)
                        headerParams.Add("Authorization", String.Format("Bearer {0}", authResponse.Result.AccessToken));

                    if (clientIdentifier != null) headerParams.Add("Client-Identifier", Configuration.ParameterToString(clientIdentifier));
                    if (userAgent != null) headerParams.Add("User-Agent", Configuration.ParameterToString(userAgent));
                    // The wrapper is serialized now, so the body reflects the wrapper as it stands
                    // when the token arrives.
                    if (wrapper != null) postBody = JsonUtility.ToJson(wrapper); // http body (model) parameter	    

                    // make the HTTP request
                    www = ApiClient.PrepareRequest(
                        basePath + path, "POST", formParams, postBody, headerParams, fileParams, bodyObject,
                        queryParams, contentType, syravoCore);
                }
                else
                {
                    // Sign-in failure skips the POST and reaches the callback as an auth error.
                    result.IsError = true;
                    result.ErrorResponse = authResponse.ErrorResponse;
                    result.ErrorResponse.IsAuthError = true;
                }
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<RequestResponse>(null, e.Message, result);
                // Only a failure while preparing the request clears the email and name set by the
                // entry call; sign-in and HTTP failures leave them stored.
                syravoAuthHandler.ClearUserEmail();
                syravoAuthHandler.ClearUserName();
            }

            if (!result.IsError)
            {
                // Suspends until the POST completes.
                yield return www.SendWebRequest();

                try
                {
                    SyravoUtils.CheckErrorAndAssign<RequestResponse>(www, "", result);

                    if (!result.IsError)
                    {
                        var text = www.downloadHandler.text;
                        // Invalid JSON throws here and is turned into an error result by the catch
                        // below.
                        var val = JsonUtility.FromJson<RequestResponse>(text);

                        result.Result = val;
                    }
                    else
                    {
                        if (result.ErrorResponse != null && result.ErrorResponse.IsHttpError &&
                            result.ErrorResponse.Status == 401)
                        {
                            // Every 401 clears the stored user info, whatever the auth mode.
                            syravoAuthHandler.DeleteUserInfo();
                            if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Jwt.Value && !retriedCreateRequest)
                            {
                                retriedCreateRequest = true;
                                // Starts a fresh sign-in whose callback runs the worker again with
                                // the fields stored by the entry call; this run then ends without
                                // calling back.
                                StartCoroutine(syravoAuthHandler.GetAuth(CreateRequest, true));
                                yield break;
                            }

                            // Outside JWT mode, or on the retry's own 401, the error reaches the
                            // callback marked as an auth error.
                            result.ErrorResponse.IsAuthError = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<RequestResponse>(null, e.Message, result);
                }

                // A JWT-mode 401 that was not marked as an auth error belongs to a run whose retry
                // is already under way, so this run stops here.
                if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Jwt.Value && result.IsError && result.ErrorResponse.IsHttpError)
                {
                    if (result.ErrorResponse.Status == 401 && !result.ErrorResponse.IsAuthError) yield break;
                }

                // Exactly one callback for this run once the checks above have not stopped it.
                callback.Invoke(result);
            }
            else
                callback.Invoke(result);

            yield return null;
        }

        /// <summary>
        /// Recently updated requests
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="status">Comma separated string representing request statuses we want e.g. open,new</param> (optional)
        /// <param name="include">List of sideloads</param> (optional)
        /// <param name="clientIdentifier">Client identifier e.g. Mozilla/5.0 or SyravoMobileSDK/2.0.4</param>
        /// <param name="userAgent">User agent e.g. ApiExample/1.0.2</param>
        /// <returns>RequestsResponse</returns> (optional)
        public IEnumerator GetAllRequests(Action<SyravoResponse<RequestsResponse>> callback, string status, string include, string clientIdentifier, string userAgent)
        {
            // Kept for the private GetAllRequests overload; the status and include strings are
            // passed through unchanged.
            getAllRequestsResult = callback;
            statusGetAllRequests = status;
            includeGetAllRequests = include;
            clientIdentifierGetAllRequests = clientIdentifier;
            userAgentGetAllRequests = userAgent;

            retriedGetAllRequests = false;
            // The worker starts only after GetAuth delivers a sign-in result to the private
            // one-argument overload.
            StartCoroutine(syravoAuthHandler.GetAuth(GetAllRequests, false));

            yield return null;
        }

        /// <summary>
        /// Fetches the user's requests, most recently updated first, and links each one to its
        /// sideloaded last-commenting agents. Its 401 path differs from the others: the retry is
        /// started without leaving the try block, and outside JWT mode this method does not set the
        /// auth-error flag.
        /// </summary>
        public IEnumerator GetAllRequests(
            SyravoResponse<SyravoAuthenticatedUser> authResponse,
            Action<SyravoResponse<RequestsResponse>> callback,
            string status,
            string include,
            string clientIdentifier,
            string userAgent)
        {
            var result = new SyravoResponse<RequestsResponse>();
            UnityWebRequest www = null;

            try
            {
                // create path and map variables
                var path = "/api/mobile/requests.json?sort_by=updated_at&sort_order=desc";

                // query params
                var queryParams = new Dictionary<string, string>();

                // form params
                var formParams = new List<KeyValuePair<String, String>>();

                var headerParams = new Dictionary<string, string>();
                var fileParams = new Dictionary<string, object>();
                object bodyObject = null;

                // The request is prepared below this branch, so it is built even after a failed
                // sign-in; the IsError check still keeps it from being sent.
                if (!authResponse.IsError)
                {
                    if (authResponse.Result.AccessToken != null)
                        headerParams.Add("Authorization", String.Format("Bearer {0}", authResponse.Result.AccessToken));

                    // Status and include go into formParams rather than queryParams; a value such
                    // as open,new is passed to ParameterToKeyValuePairs as one string.
                    if (status != null) formParams.AddRange(Configuration.ParameterToKeyValuePairs("", "status", status)); // query parameter
                    if (include != null) formParams.AddRange(Configuration.ParameterToKeyValuePairs("", "include", include)); // query parameter
                    if (clientIdentifier != null) headerParams.Add("Client-Identifier", Configuration.ParameterToString(clientIdentifier));
                    if (userAgent != null) headerParams.Add("User-Agent", Configuration.ParameterToString(userAgent));
                }
                else
                {
                    result.IsError = true;
                    result.ErrorResponse = authResponse.ErrorResponse;
                    result.ErrorResponse.IsAuthError = true;
                }

                // prepare http post body
                string postBody = "";

                // make the HTTP request
                www = ApiClient.PrepareRequest(
                    basePath + path, "GET", formParams, null, headerParams, fileParams,
                    bodyObject, queryParams, postBody, syravoCore);
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<RequestsResponse>(null, e.Message, result);
            }

            // A failed sign-in or preparation error goes straight to the callback without a
            // network call.
            if (!result.IsError)
            {
                // Suspends until the GET completes.
                yield return www.SendWebRequest();

                try
                {
                    SyravoUtils.CheckErrorAndAssign<RequestsResponse>(www, "", result);

                    if (!result.IsError)
                    {
                        SyravoUtils.CheckErrorAndAssign<RequestsResponse>(www, "", result);

                        if (!result.IsError)
                        {
                            var text = www.downloadHandler.text;
                            var val = JsonUtility.FromJson<RequestsResponse>(text);

                            // A response without a Requests list throws here, and the catch turns
                            // that into an error result.
                            foreach (var request in val.Requests)
                            {
                                // Example: a request listing agent ids 5 and 9, with sideloaded
                                // agents 5 and 7, ends with only agent 5 in its list; a request
                                // with no ids, or a response with no sideloaded agents, is left as
                                // parsed.
                                if (request.LastCommentingAgentsIds != null && request.LastCommentingAgentsIds.Count > 0 && val.LastCommentingAgents != null)
                                    foreach (var agentId in request.LastCommentingAgentsIds)
                                    {
                                        // Only the first sideloaded agent with a matching id is
                                        // added, and an id listed twice adds that agent twice.
                                        // request.LastCommentingAgents must already be a list, or
                                        // the Add throws into the catch below.
                                        var agents = val.LastCommentingAgents.Where(a => a.Id == agentId);
                                        if (agents.Any()) request.LastCommentingAgents.Add(agents.FirstOrDefault());
                                    }
                            }

                            // The result carries the parsed response with the agent links filled
                            // in place.
                            result.Result = val;
                        }
                    }
                    else
                    {
                        if (result.ErrorResponse != null && result.ErrorResponse.IsHttpError &&
                            result.ErrorResponse.Status == 401)
                        {
                            // The user info is cleared on any 401, including outside JWT mode.
                            syravoAuthHandler.DeleteUserInfo();
                            if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Jwt.Value && !retriedGetAllRequests)
                            {
                                retriedGetAllRequests = true;
                                // There is no yield break here. The run falls through, and the JWT
                                // check below ends it without calling back because the auth-error
                                // flag is still unset.
                                StartCoroutine(syravoAuthHandler.GetAuth(GetAllRequests, true));
                            }
                            else if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Jwt.Value)
                                result.ErrorResponse.IsAuthError = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<RequestsResponse>(null, e.Message, result);
                }

                // A JWT-mode 401 ends here without calling back while its retry runs; the retry's
                // own 401 reaches the callback as an auth error.
                if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Jwt.Value && result.IsError && result.ErrorResponse.IsHttpError)
                {
                    if (result.ErrorResponse.Status == 401 && !result.ErrorResponse.IsAuthError) yield break;
                }

                // Reached for success, non-401 errors, a JWT 401 marked as an auth error, and any
                // 401 outside JWT mode.
                callback.Invoke(result);
            }
            else
                callback.Invoke(result);

            yield return null;
        }

        /// <summary>
        /// Retrieves all the comments added to the request
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="id">The id of the request.</param>
        /// <param name="since">Comments before this date will not be returned</param> (optional)
        /// <param name="userAgent">User agent e.g. ApiExample/1.0.2</param>
        /// <returns>CommentsResponse</returns> (optional)
        public IEnumerator GetComments(Action<SyravoResponse<CommentsResponse>> callback, string id, DateTime? since, string userAgent)
        {
            // Kept for the private GetComments overload; this call takes no client identifier.
            getCommentsResult = callback;
            idGetComments = id;
            sinceGetComments = since;
            userAgentGetComments = userAgent;

            retriedGetComments = false;
            // The worker runs only after GetAuth calls back with the sign-in result.
            StartCoroutine(syravoAuthHandler.GetAuth(GetComments, false));

            yield return null;
        }

        /// <summary>
        /// Fetches a request's comments, oldest first and optionally only those from a given time
        /// on, and copies each author's Agent value from the sideloaded users. Its 401 handling
        /// matches AddComment's.
        /// </summary>
        public IEnumerator GetComments(
            SyravoResponse<SyravoAuthenticatedUser> authResponse,
            Action<SyravoResponse<CommentsResponse>> callback,
            string id,
            DateTime? since,
            string userAgent)
        {
            var result = new SyravoResponse<CommentsResponse>();
            UnityWebRequest www = null;

            try
            {
                // create path and map variables
                var path = "/api/mobile/requests/{id}/comments.json?sort_by=updated_at&sort_order=asc";

                // query params
                var queryParams = new Dictionary<string, string>();

                // form params
                var formParams = new List<KeyValuePair<String, String>>();

                var headerParams = new Dictionary<string, string>();
                var fileParams = new Dictionary<string, object>();
                object bodyObject = null;

                if (!authResponse.IsError)
                {
                    if (authResponse.Result.AccessToken != null)
                        headerParams.Add("Authorization", String.Format("Bearer {0}", authResponse.Result.AccessToken));

                    // Keyed 'id' to match the {id} placeholder in the path template.
                    if (id != null) queryParams.Add("id", Configuration.ParameterToString(id)); // path parameter
                    // The value is sent in UTC, with the invariant culture's calendar and ':'
                    // separator; "T" and "Z" are copied as literal characters.
                    if (since != null) path += "&since=" + ((DateTime)since).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture);
                    // No Client-Identifier header is sent by this call.
                    if (userAgent != null) headerParams.Add("User-Agent", Configuration.ParameterToString(userAgent));

                    // prepare http post body
                    string postBody = "";

                    // make the HTTP request
                    www = ApiClient.PrepareRequest(
                        basePath + path, "GET", formParams, null, headerParams, fileParams,
                        bodyObject, queryParams, postBody, syravoCore);
                }
                else
                {
                    // Sign-in failure reaches the callback as an auth error without a network
                    // call.
                    result.IsError = true;
                    result.ErrorResponse = authResponse.ErrorResponse;
                    result.ErrorResponse.IsAuthError = true;
                }
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<CommentsResponse>(null, e.Message, result);
            }

            if (!result.IsError)
            {
                // Suspends until the GET completes.
                yield return www.SendWebRequest();

                try
                {
                    SyravoUtils.CheckErrorAndAssign<CommentsResponse>(www, "", result);

                    if (!result.IsError)
                    {
                        var text = www.downloadHandler.text;
                        var val = JsonUtility.FromJson<CommentsResponse>(text);

                        // A response without a Comments list throws here and becomes an error
                        // result through the catch.
                        foreach (var comment in val.Comments)
                        {
                            // Comments with an AuthorId of zero or less, or a response without
                            // Users, keep the Agent value as parsed.
                            if (comment.AuthorId > 0)
                                if (val.Users != null)
                                {
                                    // Example: a comment with AuthorId 12 and a user entry with Id
                                    // 12 and Agent true ends with Agent true; when no user 12 is
                                    // present, the comment is left unchanged.
                                    var agents = val.Users.Where(a => a.Id == comment.AuthorId);
                                    if (agents.Any())
                                        comment.Agent = agents.FirstOrDefault().Agent;
                                }
                        }

                        result.Result = val;
                    }
                    else
                    {
                        if (result.ErrorResponse != null && result.ErrorResponse.IsHttpError &&
                            result.ErrorResponse.Status == 401)
                        {
                            // Any 401 clears the stored user info before the retry decision.
                            syravoAuthHandler.DeleteUserInfo();
                            if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Jwt.Value && !retriedGetComments)
                            {
                                retriedGetComments = true;
                                // The retry reads the id, since and user agent stored by the entry
                                // call.
                                StartCoroutine(syravoAuthHandler.GetAuth(GetComments, true));
                                yield break;
                            }

                            // Outside JWT mode, or after the one retry, the 401 reaches the
                            // callback as an auth error.
                            result.ErrorResponse.IsAuthError = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<CommentsResponse>(null, e.Message, result);
                }

                // Stops a JWT-mode 401 not marked as an auth error, which is the first run whose
                // retry is already running.
                if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Jwt.Value && result.IsError && result.ErrorResponse.IsHttpError)
                {
                    if (result.ErrorResponse.Status == 401 && !result.ErrorResponse.IsAuthError) yield break;
                }

                callback.Invoke(result);
            }
            else
                callback.Invoke(result);

            yield return null;
        }

        /// <summary>
        /// Return many requests of the current user, retrieved by a list of tokens
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="tokens">Comma separated list of request tokens</param> (optional)
        /// <param name="status">Comma separated string representing request statuses we want e.g. open,new</param> (optional)
        /// <param name="include">List of sideloads</param> (optional)
        /// <param name="clientIdentifier">Client identifier e.g. Mozilla/5.0 or SyravoMobileSDK/2.0.4</param>
        /// <param name="userAgent">User agent e.g. ApiExample/1.0.2</param>
        /// <returns>RequestsResponse</returns> (optional)
        public IEnumerator GetManyRequests(Action<SyravoResponse<RequestsResponse>> callback, string tokens, string status, string include, string clientIdentifier, string userAgent)
        {
            // No retry flag is reset here, because this call never retries a 401.
            getManyRequestsResult = callback;
            tokensGetManyRequests = tokens;
            statusGetManyRequests = status;
            includeGetManyRequests = include;
            clientIdentifierGetManyRequests = clientIdentifier;
            userAgentGetManyRequests = userAgent;

            // The worker starts when GetAuth calls the private GetManyRequests with the sign-in
            // result.
            StartCoroutine(syravoAuthHandler.GetAuth(GetManyRequests, false));

            yield return null;
        }

        /// <summary>
        /// Fetches several of the current user's requests by their tokens and links agents as
        /// GetAllRequests does. It never retries: every run that gets past preparation ends in the
        /// callback, and a 401 deletes the user info and carries the auth-error flag only in
        /// anonymous mode.
        /// </summary>
        public IEnumerator GetManyRequests(
            SyravoResponse<SyravoAuthenticatedUser> authResponse,
            Action<SyravoResponse<RequestsResponse>> callback,
            string tokens,
            string status,
            string include,
            string clientIdentifier,
            string userAgent)
        {
            var result = new SyravoResponse<RequestsResponse>();
            UnityWebRequest www = null;

            try
            {
                // create path and map variables
                var path = "/api/mobile/requests/show_many.json?sort_by=updated_at&sort_order=desc";

                // query params
                var queryParams = new Dictionary<string, string>();

                // form params
                var formParams = new List<KeyValuePair<String, String>>();

                var headerParams = new Dictionary<string, string>();
                var fileParams = new Dictionary<string, object>();
                object bodyObject = null;

                if (!authResponse.IsError)
                {
                    if (authResponse.Result.AccessToken != null)
                        headerParams.Add("Authorization", String.Format("Bearer {0}", authResponse.Result.AccessToken));

                    // The tokens string is passed whole, so a comma-separated list such as abc,def
                    // goes to ParameterToKeyValuePairs as one value.
                    if (tokens != null) formParams.AddRange(Configuration.ParameterToKeyValuePairs("", "tokens", tokens)); // query parameter
                    if (status != null) formParams.AddRange(Configuration.ParameterToKeyValuePairs("", "status", status)); // query parameter
                    if (include != null) formParams.AddRange(Configuration.ParameterToKeyValuePairs("", "include", include)); // query parameter
                    if (clientIdentifier != null) headerParams.Add("Client-Identifier", Configuration.ParameterToString(clientIdentifier));
                    if (userAgent != null) headerParams.Add("User-Agent", Configuration.ParameterToString(userAgent));
                    // prepare http post body
                    string postBody = "";

                    // make the HTTP request
                    www = ApiClient.PrepareRequest(
                        basePath + path, "GET", formParams, null, headerParams, fileParams, bodyObject,
                        queryParams, postBody, syravoCore);
                }
                else
                {
                    // Sign-in failure skips the GET and is reported as an auth error.
                    result.IsError = true;
                    result.ErrorResponse = authResponse.ErrorResponse;
                    result.ErrorResponse.IsAuthError = true;
                }
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<RequestsResponse>(null, e.Message, result);
            }

            if (result == null || !result.IsError)
            {
                // Suspends until the GET completes.
                yield return www.SendWebRequest();

                try
                {
                    SyravoUtils.CheckErrorAndAssign<RequestsResponse>(www, "", result);

                    if (!result.IsError)
                    {
                        var text = www.downloadHandler.text;
                        var val = JsonUtility.FromJson<RequestsResponse>(text);

                        // A response without a Requests list throws here and the catch returns an
                        // error result.
                        foreach (var request in val.Requests)
                        {
                            if (request.LastCommentingAgentsIds != null && request.LastCommentingAgentsIds.Count > 0 && val.LastCommentingAgents != null)
                                foreach (var agentId in request.LastCommentingAgentsIds)
                                {
                                    var agents = val.LastCommentingAgents.Where(a => a.Id == agentId);
                                    // Adds the first sideloaded agent whose id matches; an id
                                    // listed twice adds that agent twice, and a null target list
                                    // throws into the catch below.
                                    if (agents.Any()) request.LastCommentingAgents.Add(agents.FirstOrDefault());
                                }
                        }

                        result.Result = val;
                    }
                    else
                    {
                        // Only anonymous mode handles the 401 here. In JWT mode the error passes
                        // on as CheckErrorAndAssign left it, and the stored user info is kept.
                        if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Anonymous.Value)
                        {
                            if (result.ErrorResponse.IsHttpError)
                            {
                                if (result.ErrorResponse.Status == 401)
                                {
                                    result.ErrorResponse.IsAuthError = true;
                                    syravoAuthHandler.DeleteUserInfo();
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<RequestsResponse>(null, e.Message, result);
                }
            }

            // Every path through this worker that reaches this line calls back once, including
            // auth and preparation failures.
            callback.Invoke(result);

            yield return null;
        }

        /// <summary>
        /// Show request
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="id">The id of the request.</param>
        /// <param name="include">List of sideloads</param> (optional)
        /// <param name="userAgent">User agent e.g. ApiExample/1.0.2</param>
        /// <returns>RequestResponse</returns> (optional)
        public IEnumerator GetRequest(Action<SyravoResponse<RequestResponse>> callback, string id, string userAgent, string include = null)
        {
            // Kept for the private GetRequest overload; include is optional and defaults to null.
            getRequestResult = callback;
            idGetRequest = id;
            userAgentGetRequest = userAgent;
            includeGetRequest = include;

            retriedGetRequest = false;
            // The worker runs when GetAuth delivers the sign-in result.
            StartCoroutine(syravoAuthHandler.GetAuth(GetRequest, false));

            yield return null;
        }

        /// <summary>
        /// Fetches one request by id, with optional sideloads. Its 401 handling matches
        /// AddComment's, with one JWT retry whose failed first run stays silent.
        /// </summary>
        public IEnumerator GetRequest(
            SyravoResponse<SyravoAuthenticatedUser> authResponse,
            Action<SyravoResponse<RequestResponse>> callback,
            string id,
            string userAgent,
            string include = null)
        {
            var result = new SyravoResponse<RequestResponse>();
            UnityWebRequest www = null;

            try
            {
                // create path and map variables
                var path = "/api/mobile/requests/{id}.json";

                // query params
                var queryParams = new Dictionary<string, string>();

                // form params
                var formParams = new List<KeyValuePair<String, String>>();

                var headerParams = new Dictionary<string, string>();
                var fileParams = new Dictionary<string, object>();
                object bodyObject = null;

                if (!authResponse.IsError)
                {
                    if (authResponse.Result.AccessToken != null)
                        headerParams.Add("Authorization", String.Format("Bearer {0}", authResponse.Result.AccessToken));

                    // Keyed 'id' to match the {id} placeholder in the path template.
                    if (id != null) queryParams.Add("id", Configuration.ParameterToString(id)); // path parameter
                    // Sideloads go into formParams, as in the other GET calls.
                    if (include != null) formParams.AddRange(Configuration.ParameterToKeyValuePairs("", "include", include)); // query parameter
                    if (userAgent != null) headerParams.Add("User-Agent", Configuration.ParameterToString(userAgent));

                    // prepare http post body
                    string postBody = "";

                    // make the HTTP request
                    www = ApiClient.PrepareRequest(
                        basePath + path, "GET", formParams, null, headerParams, fileParams,
                        bodyObject, queryParams, postBody, syravoCore);
                }
                else
                {
                    // Sign-in failure reaches the callback as an auth error without a network
                    // call.
                    result.IsError = true;
                    result.ErrorResponse = authResponse.ErrorResponse;
                    result.ErrorResponse.IsAuthError = true;
                }
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<RequestResponse>(null, e.Message, result);
            }

            if (result == null || !result.IsError)
            {
                // Suspends until the GET completes.
                yield return www.SendWebRequest();

                try
                {
                    SyravoUtils.CheckErrorAndAssign<RequestResponse>(www, "", result);

                    if (!result.IsError)
                    {
                        var text = www.downloadHandler.text;
                        var val = JsonUtility.FromJson<RequestResponse>(text);

                        result.Result = val;
                    }
                    else
                    {
                        if (result.ErrorResponse != null && result.ErrorResponse.IsHttpError &&
                            result.ErrorResponse.Status == 401)
                        {
                            // Any 401 clears the stored user info, whatever the auth mode.
                            syravoAuthHandler.DeleteUserInfo();
                            if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Jwt.Value && !retriedGetRequest)
                            {
                                retriedGetRequest = true;
                                // Starts a fresh sign-in that reruns the worker with the stored
                                // id, user agent and include; this run stops here.
                                StartCoroutine(syravoAuthHandler.GetAuth(GetRequest, true));
                                yield break;
                            }

                            // Outside JWT mode, or on the retry's own 401, the callback gets an
                            // auth error.
                            result.ErrorResponse.IsAuthError = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<RequestResponse>(null, e.Message, result);
                }

                if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Jwt.Value && result.IsError && result.ErrorResponse.IsHttpError)
                {
                    // A JWT 401 not marked as an auth error is the first run, whose retry will
                    // report instead.
                    if (result.ErrorResponse.Status == 401 && !result.ErrorResponse.IsAuthError) yield break;
                }

                callback.Invoke(result);
            }
            else
                callback.Invoke(result);

            yield return null;
        }

        /// <summary>
        /// Upload a file
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="filename">The name of the file to upload. Any valid filename is allowed.</param>
        /// <param name="attachment"></param> (optional)
        /// <param name="clientIdentifier">Client identifier e.g. Mozilla/5.0 or SyravoMobileSDK/2.0.4</param>
        /// <param name="userAgent">User agent e.g. ApiExample/1.0.2</param>
        /// <returns>UploadResponse</returns> (optional)
        public IEnumerator Upload(Action<SyravoResponse<UploadResponse>> callback, string filename, Attachment attachment, string clientIdentifier, string userAgent)
        {
            var result = new SyravoResponse<UploadResponse>();
            UnityWebRequest www = null;

            try
            {
                // create path and map variables
                var path = "/api/v2/uploads.json?filename={filename}";

                // query params
                var queryParams = new Dictionary<string, string>();

                // form params
                var formParams = new List<KeyValuePair<String, String>>();

                var headerParams = new Dictionary<string, string>();
                var fileParams = new Dictionary<string, object>();
                object bodyObject = null;

                if (filename != null) queryParams.Add("filename", Configuration.ParameterToString(filename));
                if (clientIdentifier != null) headerParams.Add("Client-Identifier", Configuration.ParameterToString(clientIdentifier));
                if (userAgent != null) headerParams.Add("User-Agent", Configuration.ParameterToString(userAgent));
                // The attachment goes in bodyObject, not postBody; its encoding is left to
                // PrepareRequest.
                if (attachment != null && attachment != null) bodyObject = attachment;

                // prepare http post body
                string postBody = "";

                // make the HTTP request
                www = ApiClient.PrepareRequest(
                    basePath + path, "POST", formParams, null, headerParams, fileParams, bodyObject,
                    queryParams, postBody, syravoCore);
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<UploadResponse>(null, e.Message, result);
            }

            if (!result.IsError)
            {
                // Suspends until the upload finishes.
                yield return www.SendWebRequest();

                try
                {
                    SyravoUtils.CheckErrorAndAssign<UploadResponse>(www, "", result);

                    if (!result.IsError)
                    {
                        var text = www.downloadHandler.text;
                        // Invalid JSON in the reply throws and becomes an error result through the
                        // catch.
                        var val = JsonUtility.FromJson<UploadResponse>(text);

                        result.Result = val;
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<UploadResponse>(null, e.Message, result);
                }
            }

            // Reached for success and for every error, so each call gets one callback.
            callback.Invoke(result);
            yield return null;
        }

        /// <summary>
        /// Rate satisfaction with a request
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="requestId">The id of the request</param>
        /// <param name="wrapper"></param> (optional)
        /// <param name="clientIdentifier">Client identifier e.g. Mozilla/5.0 or SyravoMobileSDK/2.0.4</param>
        /// <param name="userAgent">User agent e.g. ApiExample/1.0.2</param>
        /// <returns>CustomerSatisfactionRating</returns> (optional)
        public IEnumerator CustomerSatisfactionRating(Action<SyravoResponse<CustomerSatisfactionRating>> callback, string requestId, CustomerSatisfactionRatingWrapper wrapper, string clientIdentifier, string userAgent)
        {
            // Kept for the private CustomerSatisfactionRating overload, which GetAuth calls with
            // the sign-in result.
            satResult = callback;
            requestIdSatisfactionRating = requestId;
            clientIdentifierSatisfactionRating = clientIdentifier;
            userAgentSatisfactionResult = userAgent;
            _wrapperCustomerSatisfactionRating = wrapper;
            retriedSatisfactionRating = false;
            // The worker starts only after the sign-in result arrives.
            StartCoroutine(syravoAuthHandler.GetAuth(CustomerSatisfactionRating, false));
            yield return null;
        }

        /// <summary>
        /// Posts a satisfaction rating for one request as JSON. Its 401 handling matches
        /// AddComment's.
        /// </summary>
        public IEnumerator CustomerSatisfactionRating(
            SyravoResponse<SyravoAuthenticatedUser> authResponse,
            Action<SyravoResponse<CustomerSatisfactionRating>> callback,
            string requestId,
            CustomerSatisfactionRatingWrapper wrapper,
            string clientIdentifier,
            string userAgent)
        {
            var result = new SyravoResponse<CustomerSatisfactionRating>();
            UnityWebRequest www = null;

            try
            {
                // create path and map variables
                var path = "/api/mobile/requests/{requestId}/satisfaction_rating.json";

                // query params
                var queryParams = new Dictionary<string, string>();

                // form params
                var formParams = new List<KeyValuePair<String, String>>();

                var headerParams = new Dictionary<string, string>();
                var fileParams = new Dictionary<string, object>();
                object bodyObject = null;
                string postBody = null;
                var contentType = "application/json";

                if (!authResponse.IsError)
                {
                    if (authResponse.Result.AccessToken != null)
                        headerParams.Add("Authorization", String.Format("Bearer {0}", authResponse.Result.AccessToken));

                    // Keyed 'requestId' to match the placeholder in this path, unlike the 'id' key
                    // of the other request paths.
                    if (requestId != null) queryParams.Add("requestId", Configuration.ParameterToString(requestId)); // path parameter
                    // A null wrapper posts no body; otherwise the wrapper is serialized when the
                    // token arrives.
                    if (wrapper != null) postBody = JsonUtility.ToJson(wrapper); // http body (model) parameter
                    if (clientIdentifier != null) headerParams.Add("Client-Identifier", Configuration.ParameterToString(clientIdentifier));
                    if (userAgent != null) headerParams.Add("User-Agent", Configuration.ParameterToString(userAgent));

                    // make the HTTP request
                    www = ApiClient.PrepareRequest(
                        basePath + path, "POST", formParams, postBody, headerParams, fileParams,
                        bodyObject, queryParams, contentType, syravoCore);
                }
                else
                {
                    // Sign-in failure reaches the callback as an auth error without a network
                    // call.
                    result.IsError = true;
                    result.ErrorResponse = authResponse.ErrorResponse;
                    result.ErrorResponse.IsAuthError = true;
                }
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<CustomerSatisfactionRating>(null, e.Message, result);
            }

            if (!result.IsError)
            {
                // Suspends until the POST completes.
                yield return www.SendWebRequest();

                try
                {
                    SyravoUtils.CheckErrorAndAssign<CustomerSatisfactionRating>(www, "", result);

                    if (!result.IsError)
                    {
                        var text = www.downloadHandler.text;
                        var val = JsonUtility.FromJson<CustomerSatisfactionRating>(text);

                        result.Result = val;
                    }
                    else
                    {
                        if (result.ErrorResponse != null && result.ErrorResponse.IsHttpError &&
                            result.ErrorResponse.Status == 401)
                        {
                            // Any 401 deletes the stored user info before the retry decision.
                            syravoAuthHandler.DeleteUserInfo();
                            if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Jwt.Value && !retriedSatisfactionRating)
                            {
                                retriedSatisfactionRating = true;
                                // Reruns the worker after a fresh sign-in, using the stored
                                // request id, wrapper and headers; this run ends without calling
                                // back.
                                StartCoroutine(syravoAuthHandler.GetAuth(CustomerSatisfactionRating, true));
                                yield break;
                            }

                            // Outside JWT mode, or after the one retry, the 401 goes to the
                            // callback as an auth error.
                            result.ErrorResponse.IsAuthError = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<CustomerSatisfactionRating>(null, e.Message, result);
                }

                if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Jwt.Value && result.IsError && result.ErrorResponse.IsHttpError)
                {
                    // The first run of a JWT retry pair stops here, so only the retry calls back.
                    if (result.ErrorResponse.Status == 401 && !result.ErrorResponse.IsAuthError) yield break;
                }

                callback.Invoke(result);
            }
            else
                callback.Invoke(result);

            yield return null;
        }

        /// <summary>
        /// Retrieves an image as a texture
        /// </summary>
        /// <param name="callback"></param>
        /// <param name="attachment"></param>
        /// <param name="clientIdentifier">Client identifier e.g. Mozilla/5.0 or SyravoMobileSDK/2.0.4</param>
        /// <param name="userAgent">User agent e.g. ApiExample/1.0.2</param>
        /// <param name="useAuthentication"></param>
        /// <returns>Image</returns>
        public IEnumerator GetImage(Action<SyravoResponse<Texture2D>> callback, Attachment attachment, string clientIdentifier, string userAgent, bool useAuthentication)
        {
            // Kept for the private GetImage overload, together with the choice of whether to
            // authenticate.
            getImageResult = callback;

            attachmentGetImage = attachment;
            clientIdentifierGetImage = clientIdentifier;
            userAgentGetImage = userAgent;
            getImageUseAuthentication = useAuthentication;

            retriedGetImage = false;
            // A token is requested even when useAuthentication is false; the worker then ignores
            // both the token and any sign-in failure.
            StartCoroutine(syravoAuthHandler.GetAuth(GetImage, false));

            yield return null;
        }

        /// <summary>
        /// Downloads an attachment from its own content URL rather than from basePath and returns
        /// it as a Texture2D. A 401 takes the same path as in AddComment, including the one JWT
        /// retry.
        /// </summary>
        public IEnumerator GetImage(
            SyravoResponse<SyravoAuthenticatedUser> authResponse,
            Action<SyravoResponse<Texture2D>> callback,
            Attachment attachment,
            string clientIdentifier,
            string userAgent,
            bool useAuthentication)
        {
            var result = new SyravoResponse<Texture2D>();
            UnityWebRequest www = null;

            try
            {
                // A null attachment throws here and becomes an error result through the catch.
                var url = attachment.ContentUrl;

                // query params
                var queryParams = new Dictionary<string, string>();

                // form params
                var formParams = new List<KeyValuePair<String, String>>();

                var headerParams = new Dictionary<string, string>();
                var fileParams = new Dictionary<string, object>();
                object bodyObject = null;

                if (clientIdentifier != null) headerParams.Add("Client-Identifier", Configuration.ParameterToString(clientIdentifier));
                if (userAgent != null) headerParams.Add("User-Agent", Configuration.ParameterToString(userAgent));

                // Example: with useAuthentication false and a failed sign-in, neither branch runs
                // and the image is still fetched without a token.
                if (useAuthentication && !authResponse.IsError)
                {
                    if (authResponse.Result.AccessToken != null)
                        headerParams.Add("Authorization", String.Format("Bearer {0}", authResponse.Result.AccessToken));
                }
                else if (useAuthentication && authResponse.IsError)
                {
                    // With authentication requested, a failed sign-in stops the download and is
                    // reported as an auth error.
                    result.IsError = true;
                    result.ErrorResponse = authResponse.ErrorResponse;
                    result.ErrorResponse.IsAuthError = true;
                }

                // A missing content type falls back to image/jpeg and goes in PrepareRequest's
                // content-type argument.
                var contentType = attachment.ContentType ?? "image/jpeg";

                // make the HTTP request
                www = ApiClient.PrepareRequest(
                    url, "GET", formParams, null, headerParams, fileParams,
                    bodyObject, queryParams, contentType, syravoCore);
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<Texture2D>(null, e.Message, result);
            }

            if (!result.IsError)
            {
                // Suspends until the download finishes.
                yield return www.SendWebRequest();

                try
                {
                    SyravoUtils.CheckErrorAndAssign<Texture2D>(www, "", result);

                    if (!result.IsError)
                    {
                        // Reads the texture from the request's download handler; any exception
                        // here is caught below and returned as an error result.
                        var val = DownloadHandlerTexture.GetContent(www);

                        result.Result = val;
                    }
                    else
                    {
                        if (result.ErrorResponse != null && result.ErrorResponse.IsHttpError &&
                            result.ErrorResponse.Status == 401)
                        {
                            // A 401 deletes the user info and can start the JWT retry even when
                            // the image was fetched without a token.
                            syravoAuthHandler.DeleteUserInfo();
                            if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Jwt.Value && !retriedGetImage)
                            {
                                retriedGetImage = true;
                                // The retry reads the stored attachment, headers and
                                // useAuthentication flag.
                                StartCoroutine(syravoAuthHandler.GetAuth(GetImage, true));
                                yield break;
                            }

                            // Outside JWT mode, or after the one retry, the 401 reaches the
                            // callback as an auth error.
                            result.ErrorResponse.IsAuthError = true;
                        }
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<Texture2D>(null, e.Message, result);
                }

                if (syravoCore.syravoSettings.Core.Authentication == SyravoAuthType.Jwt.Value && result.IsError && result.ErrorResponse.IsHttpError)
                {
                    // A JWT 401 not marked as an auth error is the first run, which stays silent
                    // while its retry runs.
                    if (result.ErrorResponse.Status == 401 && !result.ErrorResponse.IsAuthError) yield break;
                }

                callback.Invoke(result);
            }
            else
                callback.Invoke(result);

            yield return null;
        }

        /// <summary>
        /// Must be called before any request. It replaces the base path and supplies the core whose
        /// settings choose the auth mode. The settings argument is not used, because the settings
        /// are read through syravoCore.
        /// </summary>
        public void Init(SyravoAuthHandler syravoAuthHandler, Syravo.Common.SyravoCore syravoCore, SyravoSettings syravoSettings)
        {
            // From here on, each endpoint path except GetImage's is appended to this URL.
            basePath = syravoCore.SyravoConnectionUrl;
            this.syravoCore = syravoCore;
            // Replaces the handler given to the constructor; later GetAuth calls and 401 deletions
            // use this one.
            this.syravoAuthHandler = syravoAuthHandler;
        }

        /// <summary>
        /// GetAuth calls this with the sign-in result. It starts the worker with the arguments
        /// stored by the latest AddComment entry call, for the first attempt and the retry alike.
        /// </summary>
        private void AddComment(SyravoResponse<SyravoAuthenticatedUser> authResponse)
        {
            StartCoroutine(AddComment(authResponse, addCommentResult, idAddComment, wrapperAddComment, clientIdentifierAddComment, userAgentAddComment));
        }

        /// <summary>
        /// Starts the CreateRequest worker with the stored wrapper and headers once the sign-in
        /// result arrives.
        /// </summary>
        private void CreateRequest(SyravoResponse<SyravoAuthenticatedUser> authResponse)
        {
            StartCoroutine(CreateRequest(authResponse, createRequestResult, wrapperCreateRequest, clientIdentifierCreateRequest, userAgentCreateRequest));
        }

        /// <summary>
        /// Starts the GetAllRequests worker from the stored status, include and headers.
        /// </summary>
        private void GetAllRequests(SyravoResponse<SyravoAuthenticatedUser> authResponse)
        {
            StartCoroutine(GetAllRequests(authResponse, getAllRequestsResult, statusGetAllRequests, includeGetAllRequests, clientIdentifierGetAllRequests, userAgentGetAllRequests));
        }

        /// <summary>
        /// Starts the GetComments worker from the stored id, since value and user agent.
        /// </summary>
        private void GetComments(SyravoResponse<SyravoAuthenticatedUser> authResponse)
        {
            StartCoroutine(GetComments(authResponse, getCommentsResult, idGetComments, sinceGetComments, userAgentGetComments));
        }

        /// <summary>
        /// Starts the GetManyRequests worker; this is only ever called for a first attempt, since
        /// that worker never requests a new sign-in.
        /// </summary>
        private void GetManyRequests(SyravoResponse<SyravoAuthenticatedUser> authResponse)
        {
            StartCoroutine(GetManyRequests(authResponse, getManyRequestsResult, tokensGetManyRequests, statusGetManyRequests, includeGetManyRequests, clientIdentifierGetManyRequests, userAgentGetManyRequests));
        }

        /// <summary>
        /// Starts the GetRequest worker with the stored id, user agent and include, in the worker's
        /// parameter order.
        /// </summary>
        private void GetRequest(SyravoResponse<SyravoAuthenticatedUser> authResponse)
        {
            StartCoroutine(GetRequest(authResponse, getRequestResult, idGetRequest, userAgentGetRequest, includeGetRequest));
        }

        /// <summary>
        /// Starts the rating worker from the stored request id, wrapper and headers.
        /// </summary>
        private void CustomerSatisfactionRating(SyravoResponse<SyravoAuthenticatedUser> authResponse)
        {
            StartCoroutine(CustomerSatisfactionRating(authResponse, satResult, requestIdSatisfactionRating, _wrapperCustomerSatisfactionRating, clientIdentifierSatisfactionRating, userAgentSatisfactionResult));
        }

        /// <summary>
        /// Starts the GetImage worker, passing the stored useAuthentication choice along with the
        /// attachment.
        /// </summary>
        private void GetImage(SyravoResponse<SyravoAuthenticatedUser> authResponse)
        {
            StartCoroutine(GetImage(authResponse, getImageResult, attachmentGetImage, clientIdentifierGetImage, userAgentGetImage, getImageUseAuthentication));
        }
    }
}
