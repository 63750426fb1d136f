/*
 * Sends help-center requests as Unity coroutines and reports each outcome through a callback, not
 * through the coroutine's own value. Read-only calls for an article, article lists, categories and
 * sections build their request at once. Calls that need a signed-in user store their arguments in
 * fields, start syravoAuthHandler.GetAuth, and a private one-argument method then restarts the
 * full overload with those stored values. Every request goes the same way: fill path and query
 * collections, build a UnityWebRequest with ApiClient.PrepareRequest from basePath and syravoCore,
 * send it, check it with SyravoUtils.CheckErrorAndAssign, and parse the body with JsonUtility.
 * basePath and syravoCore come from the constructor and Init, and the pending-argument fields hold
 * one waiting call per authenticated method.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Syravo.Internal.Models.Common;
using Syravo.Common;
using Syravo.Internal.Models.Core;
using Syravo.Internal.Models.HelpCenter;
namespace Syravo.APIs
{
    /// <summary>
    /// Unity component that calls the help-center endpoints. Each public method is a coroutine that
    /// ends by invoking its callback with a SyravoResponse whose IsError tells whether Result
    /// holds parsed data. Methods that need a signed-in user first go through
    /// syravoAuthHandler.GetAuth and then replay their stored arguments.
    /// </summary>
    public class HelpCenterApi : MonoBehaviour, IHelpCenterApi
    {
        /// <summary>
        /// Each field named after a method holds the arguments of the latest public call to that
        /// method until GetAuth calls back. There is one slot per method, so a second call made
        /// before the first sign-in finishes replaces the stored callback and arguments, and both
        /// replays then use the newer values.
        /// </summary>
        private long articleIdDownvoteArticle;
        private long articleIdUpvoteArticle;
        /// <summary>
        /// Prefix joined to every endpoint path by plain string concatenation. It starts as
        /// Configuration.BasePath and Init replaces it with the connection URL, so the full URL
        /// depends on whether Init has run.
        /// </summary>
        private string basePath;
        private long categoryIdGetArticlesByCategoryId;
        private long categoryIdGetSectionsByCategoryId;
        private Action<SyravoResponse<object>> deleteVoteResult;
        private Action<SyravoResponse<VoteResponse>> downvoteArticleResult;
        private Action<SyravoResponse<ArticleResponse>> getArticleResult;
        private Action<SyravoResponse<ArticlesResponse>> getArticlesByCategoryIdResult;
        private Action<SyravoResponse<ArticlesResponse>> getArticlesBySectionIdResult;
        private Action<SyravoResponse<ArticlesResponse>> getArticlesByUserIdResult;
        private Action<SyravoResponse<ArticlesResponse>> getArticlesIncrementalByDateResult;
        private Action<SyravoResponse<ArticlesResponse>> getArticlesResult;
        private Action<SyravoResponse<CategoriesResponse>> getCategoriesResult;
        private Action<SyravoResponse<SectionResponse>> getSectionResult;
        private Action<SyravoResponse<SectionsResponse>> getSectionsByCategoryIdResult;
        private Action<SyravoResponse<SectionsResponse>> getSectionsResult;
        private long idGetArticle;
        private string includeGetArticles;
        private string includeGetArticlesByCategoryId;
        private string includeGetArticlesBySectionId;
        private string includeGetArticlesByUserId;
        private string labelNamesGetArticles;
        private string labelNamesGetArticlesByCategoryId;
        private string labelNamesGetArticlesBySectionId;
        private string labelNamesGetArticlesByUserId;
        private string localeGetArticle;
        private string localeGetArticles;
        private string localeGetArticlesByCategoryId;
        private string localeGetArticlesBySectionId;
        private string localeGetCategories;
        private string localeGetSection;
        private string localeGetSections;
        private string localeGetSectionsByCategoryId;
        private int? pageGetArticles;
        private int? pageGetArticlesBySectionId;
        private int? pageGetArticlesByUserId;
        private int? perPageGetArticles;
        private int? perPageGetArticlesByCategoryId;
        private int? perPageGetArticlesBySectionId;
        private int? perPageGetArticlesByUserId;
        private string requestBodyDownvoteArticle;
        private string requestBodyUpvoteArticle;
        private long sectionIdGetArticlesBySectionId;
        private long sectionIdGetSection;
        private string sortByGetArticles;
        private string sortByGetArticlesByCategoryId;
        private string sortByGetArticlesBySectionId;
        private string sortByGetArticlesByUserId;
        private string sortByGetCategories;
        private string sortByGetSections;
        private string sortByGetSectionsByCategoryId;
        private string sortOrderGetArticles;
        private string sortOrderGetArticlesByCategoryId;
        private string sortOrderGetArticlesBySectionId;
        private string sortOrderGetArticlesByUserId;
        private string sortOrderGetCategories;
        private string sortOrderGetSections;
        private string sortOrderGetSectionsByCategoryId;
        private string startTimeGetArticlesIncrementalByDate;
        private Action<SyravoResponse<VoteResponse>> upvoteArticleResult;
        private long userIdGetArticlesByUserId;
        private long voteIdDeleteVote;
        /// <summary>
        /// Runs the sign-in step for the methods that need a user. It is set by both the
        /// constructor and Init, and Init's value wins when both run.
        /// </summary>
        private SyravoAuthHandler syravoAuthHandler;
        /// <summary>
        /// Handed to every ApiClient.PrepareRequest call. It stays null until Init assigns it.
        /// </summary>
        private SyravoCore syravoCore;

        /// <summary>
        /// Init overwrites basePath with the connection URL from syravoCore and is the only place
        /// syravoCore is set. Requests built before Init pass a null syravoCore to
        /// ApiClient.PrepareRequest.
        /// </summary>
        public HelpCenterApi(SyravoAuthHandler syravoAuthHandler)
        {
            // Gives requests a usable prefix even before Init supplies the connection URL.
            basePath = Configuration.BasePath;
            this.syravoAuthHandler = syravoAuthHandler;
        }


        /// <summary>
        /// Public entry for removing a vote. It only stores its arguments and starts sign-in. It
        /// yields once and then ends, so waiting on this coroutine does not wait for the HTTP
        /// response; only the callback reports the outcome.
        /// </summary>
        public IEnumerator DeleteVote(Action<SyravoResponse<object>> callback, long voteId)
        {
            // Stored before GetAuth starts so the private DeleteVote replay can read them when
            // sign-in completes.
            deleteVoteResult = callback;
            voteIdDeleteVote = voteId;
            // The method group resolves to the private single-argument DeleteVote, which GetAuth
            // calls with the sign-in result.
            StartCoroutine(syravoAuthHandler.GetAuth(DeleteVote, false));
            yield return null;

        }

        /// <summary>
        /// Performs the DELETE once sign-in has finished. The request is built before the sign-in
        /// result is checked, so a build failure and a sign-in failure both end up in result, and
        /// the sign-in error replaces the other ErrorResponse. On success Result keeps its default,
        /// because the body is never parsed.
        /// </summary>
        public IEnumerator DeleteVote(SyravoResponse<SyravoAuthenticatedUser> authResponse, Action<SyravoResponse<object>> callback, long voteId)
        {
            var result = new SyravoResponse<object>();
            UnityWebRequest www = null;
            try
            {
                var localVarPath = "/api/v2/help_center/votes/{vote_id}.json";
                var localVarPathParams = new Dictionary<string, string>();
                var localVarQueryParams = new List<KeyValuePair<string, string>>();
                var localVarHeaderParams = new Dictionary<string, string>();
                var localVarFormParams = new Dictionary<string, object>();
                // Fills the {vote_id} placeholder. For example, voteId 42 gives the path
                // /api/v2/help_center/votes/42.json before basePath is added in front.
                localVarPathParams.Add("vote_id", Configuration.ParameterToString(voteId));
                var localVarHttpContentType = "";
                // No query pairs, headers, form fields or body are supplied. The content type is
                // empty and syravoCore is passed as it stands.
                www = ApiClient.PrepareRequest(
                    basePath + localVarPath, "DELETE", localVarQueryParams, null, localVarHeaderParams,
                    localVarFormParams, null, localVarPathParams,
                    localVarHttpContentType, syravoCore);
            }
            catch (Exception e)
            {
                // The request object is null here, so only the exception message reaches the
                // helper. www stays null, and the code relies on result.IsError being set so that
                // the send below is skipped.
                SyravoUtils.CheckErrorAndAssign<object>(null, e.Message, result);
            }
            // A failed sign-in is passed on, and the request is not sent.
            if (authResponse.IsError)
            {
                result.IsError = true;
                result.ErrorResponse = authResponse.ErrorResponse;
            }
            // This single check gates the send on both the build step and the sign-in step. Either
            // failure skips the network call and goes straight to the final callback.
            if (!result.IsError)
            {
                // Suspends this coroutine until Unity completes the request. Code after this line
                // runs on a later frame.
                yield return www.SendWebRequest();
                try
                {
                    // Passing the finished request lets the helper set IsError and ErrorResponse
                    // from the response. The empty string means there is no exception message to
                    // report.
                    SyravoUtils.CheckErrorAndAssign<object>(www, "", result);
                    if (!result.IsError)
                    {
                        // Answered here, so the callback after this block is not run a second time.
                        callback(result);
                        yield break;
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<object>(null, e.Message, result);
                }

            }
            // Reached on every error path, whether from the build step, sign-in, the response
            // check or a thrown exception. It is also reached by a success that throws while the
            // callback runs, because the catch above would then record that exception.
            callback(result);
            yield return null;
        }

        /// <summary>
        /// Public entry for a downvote. Like DeleteVote, it stores its arguments, starts sign-in
        /// and returns after one frame. The result arrives only through the callback.
        /// </summary>
        public IEnumerator DownvoteArticle(Action<SyravoResponse<VoteResponse>> callback, long articleId, string requestBody = null)
        {
            downvoteArticleResult = callback;
            articleIdDownvoteArticle = articleId;
            requestBodyDownvoteArticle = requestBody;
            StartCoroutine(syravoAuthHandler.GetAuth(DownvoteArticle, false));
            yield return null;

        }

        /// <summary>
        /// Sends the downvote as a POST after sign-in. Like DeleteVote, it builds first and then
        /// applies a sign-in failure, but on success it parses the body into a VoteResponse.
        /// </summary>
        public IEnumerator DownvoteArticle(SyravoResponse<SyravoAuthenticatedUser> authResponse, Action<SyravoResponse<VoteResponse>> callback, long articleId, string requestBody = null)
        {
            var result = new SyravoResponse<VoteResponse>();
            UnityWebRequest www = null;
            try
            {
                var localVarPath = "/api/v2/help_center/articles/{article_id}/down.json";
                var localVarPathParams = new Dictionary<string, string>();
                var localVarQueryParams = new List<KeyValuePair<string, string>>();
                var localVarHeaderParams = new Dictionary<string, string>();
                var localVarFormParams = new Dictionary<string, object>();
                // The article id goes into the path; for example, articleId 7 gives
                // /api/v2/help_center/articles/7/down.json.
                localVarPathParams.Add("article_id", Configuration.ParameterToString(articleId));
                var localVarHttpContentType = "";
                www = ApiClient.PrepareRequest(
                    basePath + localVarPath, "POST", localVarQueryParams, null, localVarHeaderParams,
                    localVarFormParams, null, localVarPathParams,
                    localVarHttpContentType, syravoCore);
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<VoteResponse>(null, e.Message, result);
            }
            // A failed sign-in is passed on, and the request is not sent.
            if (authResponse.IsError)
            {
                result.IsError = true;
                result.ErrorResponse = authResponse.ErrorResponse;
            }
            if (!result.IsError)
            {
                // Skipped entirely when building the request or signing in failed, so www is never
                // used while it is null.
                yield return www.SendWebRequest();
                try
                {
                    SyravoUtils.CheckErrorAndAssign<VoteResponse>(www, "", result);
                    if (!result.IsError)
                    {
                        // Parsing runs only after the response check passes. If the body is not
                        // valid JSON for VoteResponse, the exception goes to the catch and turns
                        // the result into an error.
                        var o = JsonUtility.FromJson<VoteResponse>(www.downloadHandler.text);
                        result.Result = o;
                    }
                }
                catch (Exception e)
                {
                    // Covers both a failing response check and a failing parse. result may then
                    // hold an error even though the server replied.
                    SyravoUtils.CheckErrorAndAssign<VoteResponse>(null, e.Message, result);
                }

            }
            // Called exactly once per run, on success and failure alike, so callers must look at
            // IsError before they read Result.
            callback(result);
            yield return null;
        }

        /// <summary>
        /// Fetches a single article without sign-in, so it runs as soon as the coroutine starts. It
        /// needs neither a stored-argument field nor a replay method.
        /// </summary>
        public IEnumerator GetArticle(Action<SyravoResponse<ArticleResponse>> callback, string locale, long id)
        {
            var result = new SyravoResponse<ArticleResponse>();
            UnityWebRequest www = null;
            try
            {
                var localVarPath = "/api/v2/help_center/{locale}/articles/{id}.json";
                var localVarPathParams = new Dictionary<string, string>();
                var localVarQueryParams = new List<KeyValuePair<string, string>>();
                var localVarHeaderParams = new Dictionary<string, string>();
                var localVarFormParams = new Dictionary<string, object>();
                object localVarPostBody = null;

                // When locale is null, no value is supplied for the {locale} placeholder. The id
                // is still added.
                if (locale != null)
                    localVarPathParams.Add("locale", Configuration.ParameterToString(locale));
                // Long ids are turned into text by Configuration.ParameterToString before they are
                // put into the path.
                localVarPathParams.Add("id", Configuration.ParameterToString(id));
                var localVarHttpContentType = "";
                www = ApiClient.PrepareRequest(
                    basePath + localVarPath, "GET", localVarQueryParams, null, localVarHeaderParams,
                    localVarFormParams, localVarPostBody, localVarPathParams,
                    localVarHttpContentType, syravoCore);
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<ArticleResponse>(null, e.Message, result);
            }
            // Only an exception during the build step can set IsError here, because no sign-in
            // result is involved.
            if (!result.IsError)
            {
                yield return www.SendWebRequest();
                try
                {
                    SyravoUtils.CheckErrorAndAssign<ArticleResponse>(www, "", result);
                    if (!result.IsError)
                    {
                        // Result is set only when the response check passes and the parse
                        // succeeds. In every other case it keeps its default.
                        var o = JsonUtility.FromJson<ArticleResponse>(www.downloadHandler.text);
                        result.Result = o;
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<ArticleResponse>(null, e.Message, result);
                }

            }
            // Invoked after both success and failure, so this is the single completion signal for
            // GetArticle.
            callback(result);
            yield return null;
        }

        /// <summary>
        /// Lists articles for a locale without sign-in. Each optional filter is sent only when it
        /// is non-null, so leaving an argument at its default removes that key from the request
        /// rather than sending an empty value.
        /// </summary>
        public IEnumerator GetArticles(Action<SyravoResponse<ArticlesResponse>> callback, string locale, string labelNames = null, string include = null, string sortBy = null, string sortOrder = null, int? page = default(int?), int? perPage = default(int?))
        {
            var result = new SyravoResponse<ArticlesResponse>();
            UnityWebRequest www = null;
            try
            {
                // The respect_sanitization_settings flag is fixed inside the path string. Optional
                // filters travel separately in localVarQueryParams, and ApiClient.PrepareRequest
                // decides how the two are combined.
                var localVarPath = "/api/v2/help_center/{locale}/articles.json?respect_sanitization_settings=true";
                var localVarPathParams = new Dictionary<string, string>();
                var localVarQueryParams = new List<KeyValuePair<string, string>>();
                var localVarHeaderParams = new Dictionary<string, string>();
                var localVarFormParams = new Dictionary<string, object>();
                object localVarPostBody = null;

                if (locale != null)
                    localVarPathParams.Add("locale", Configuration.ParameterToString(locale));
                // The pairs are built by ParameterToKeyValuePairs with an empty collection format.
                // AddRange lets one parameter add any number of pairs.
                if (labelNames != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "label_names", labelNames));
                if (include != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "include", include));
                if (sortBy != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "sort_by", sortBy));
                if (sortOrder != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "sort_order", sortOrder));
                // For example, calling with only sortBy "position" and page 2 adds just a sort_by
                // pair and a page pair. label_names, include, sort_order and per_page are left
                // out.
                if (page != null) localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "page", page));
                if (perPage != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "per_page", perPage));
                var localVarHttpContentType = "";
                // The query list goes in as the third argument, and the body argument is null
                // because this is a GET.
                www = ApiClient.PrepareRequest(
                    basePath + localVarPath, "GET", localVarQueryParams, null, localVarHeaderParams,
                    localVarFormParams, localVarPostBody, localVarPathParams,
                    localVarHttpContentType, syravoCore);
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<ArticlesResponse>(null, e.Message, result);
            }
            if (!result.IsError)
            {
                yield return www.SendWebRequest();
                try
                {
                    SyravoUtils.CheckErrorAndAssign<ArticlesResponse>(www, "", result);
                    if (!result.IsError)
                    {
                        var o = JsonUtility.FromJson<ArticlesResponse>(www.downloadHandler.text);
                        result.Result = o;
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<ArticlesResponse>(null, e.Message, result);
                }

            }
            callback(result);
            yield return null;
        }

        /// <summary>
        /// Lists the articles of one category. The optional parameters run in the order labelNames,
        /// include, perPage, sortBy, sortOrder, which differs from GetArticles and has no page
        /// argument. Callers who pass arguments by position must follow this order.
        /// </summary>
        public IEnumerator GetArticlesByCategoryId(Action<SyravoResponse<ArticlesResponse>> callback, string locale,
    long categoryId, string labelNames = null, string include = null, int? perPage = default(int?),
    string sortBy = null, string sortOrder = null)
        {
            var result = new SyravoResponse<ArticlesResponse>();
            UnityWebRequest www = null;
            try
            {
                var localVarPath =
                    "/api/v2/help_center/{locale}/categories/{category_id}/articles.json?respect_sanitization_settings=true";
                var localVarPathParams = new Dictionary<string, string>();
                var localVarQueryParams = new List<KeyValuePair<string, string>>();
                var localVarHeaderParams = new Dictionary<string, string>();
                var localVarFormParams = new Dictionary<string, object>();
                object localVarPostBody = null;

                if (locale != null)
                    localVarPathParams.Add("locale", Configuration.ParameterToString(locale));
                // Unlike locale, the category id is always added, because a long cannot be null.
                localVarPathParams.Add("category_id", Configuration.ParameterToString(categoryId));
                if (labelNames != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "label_names", labelNames));
                if (include != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "include", include));
                // per_page is the only paging control this method accepts. Without it the server's
                // default page size applies.
                if (perPage != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "per_page", perPage));
                if (sortBy != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "sort_by", sortBy));
                if (sortOrder != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "sort_order", sortOrder));
                var localVarHttpContentType = "";
                www = ApiClient.PrepareRequest(
                    basePath + localVarPath, "GET", localVarQueryParams, null, localVarHeaderParams,
                    localVarFormParams, localVarPostBody, localVarPathParams,
                    localVarHttpContentType, syravoCore);
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<ArticlesResponse>(null, e.Message, result);
            }
            // result is always a new object here, so only IsError decides whether the request is
            // sent.
            if (result == null || !result.IsError)
            {
                yield return www.SendWebRequest();
                try
                {
                    SyravoUtils.CheckErrorAndAssign<ArticlesResponse>(www, "", result);
                    if (!result.IsError)
                    {
                        var o = JsonUtility.FromJson<ArticlesResponse>(www.downloadHandler.text);
                        result.Result = o;
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<ArticlesResponse>(null, e.Message, result);
                }

            }
            callback(result);
            yield return null;
        }

        /// <summary>
        /// Lists the articles of one section, with paging. The path already asks for include=users
        /// and respect_sanitization_settings, in addition to any optional filters passed in.
        /// </summary>
        public IEnumerator GetArticlesBySectionId(Action<SyravoResponse<ArticlesResponse>> callback, string locale, long sectionId, string labelNames = null, string include = null, int? page = default(int?), int? perPage = default(int?), string sortBy = null, string sortOrder = null)
        {
            var result = new SyravoResponse<ArticlesResponse>();
            UnityWebRequest www = null;
            try
            {
                // The include=users flag is fixed inside the path string.
                var localVarPath = "/api/v2/help_center/{locale}/sections/{section_id}/articles.json?include=users&respect_sanitization_settings=true";
                var localVarPathParams = new Dictionary<string, string>();
                var localVarQueryParams = new List<KeyValuePair<string, string>>();
                var localVarHeaderParams = new Dictionary<string, string>();
                var localVarFormParams = new Dictionary<string, object>();
                object localVarPostBody = null;

                if (locale != null)
                    localVarPathParams.Add("locale", Configuration.ParameterToString(locale));
                localVarPathParams.Add("section_id", Configuration.ParameterToString(sectionId));
                if (labelNames != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "label_names", labelNames));
                // A non-null include argument adds a second include key next to the fixed
                // include=users. How the two are joined depends on ApiClient.PrepareRequest.
                if (include != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "include", include));
                if (page != null) localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "page", page));
                if (perPage != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "per_page", perPage));
                if (sortBy != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "sort_by", sortBy));
                if (sortOrder != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "sort_order", sortOrder));
                var localVarHttpContentType = "";
                www = ApiClient.PrepareRequest(
                    basePath + localVarPath, "GET", localVarQueryParams, null, localVarHeaderParams,
                    localVarFormParams, localVarPostBody, localVarPathParams,
                    localVarHttpContentType, syravoCore);
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<ArticlesResponse>(null, e.Message, result);
            }
            if (result == null || !result.IsError)
            {
                yield return www.SendWebRequest();
                try
                {
                    SyravoUtils.CheckErrorAndAssign<ArticlesResponse>(www, "", result);
                    if (!result.IsError)
                    {
                        var o = JsonUtility.FromJson<ArticlesResponse>(www.downloadHandler.text);
                        result.Result = o;
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<ArticlesResponse>(null, e.Message, result);
                }

            }
            callback(result);
            yield return null;
        }

        /// <summary>
        /// Public entry for articles written by one user. It stores all eight arguments and waits
        /// for sign-in through GetAuth, returning after one frame.
        /// </summary>
        public IEnumerator GetArticlesByUserId(Action<SyravoResponse<ArticlesResponse>> callback, long userId, string labelNames = null, string include = null, int? page = default(int?), int? perPage = default(int?), string sortBy = null, string sortOrder = null)
        {
            // Every optional argument is stored too, even when it is null, so the replay sends
            // exactly the filters of this call.
            getArticlesByUserIdResult = callback;
            userIdGetArticlesByUserId = userId;
            labelNamesGetArticlesByUserId = labelNames;
            includeGetArticlesByUserId = include;
            pageGetArticlesByUserId = page;
            perPageGetArticlesByUserId = perPage;
            sortByGetArticlesByUserId = sortBy;
            sortOrderGetArticlesByUserId = sortOrder;
            // GetAuth receives the private single-argument GetArticlesByUserId, which replays the
            // stored fields.
            StartCoroutine(syravoAuthHandler.GetAuth(GetArticlesByUserId, false));
            yield return null;

        }

        /// <summary>
        /// Unlike the vote methods, this checks the sign-in result before building anything. After
        /// a failed sign-in, no request object is created and www stays null.
        /// </summary>
        public IEnumerator GetArticlesByUserId(SyravoResponse<SyravoAuthenticatedUser> authResponse, Action<SyravoResponse<ArticlesResponse>> callback, long userId, string labelNames = null, string include = null, int? page = default(int?), int? perPage = default(int?), string sortBy = null, string sortOrder = null)
        {
            var result = new SyravoResponse<ArticlesResponse>();
            UnityWebRequest www = null;
            try
            {
                var localVarPath = "/api/v2/help_center/users/{user_id}/articles.json";
                var localVarPathParams = new Dictionary<string, string>();
                var localVarQueryParams = new List<KeyValuePair<string, string>>();
                var localVarHeaderParams = new Dictionary<string, string>();
                var localVarFormParams = new Dictionary<string, object>();
                object localVarPostBody = null;

                // The whole request, from the user id path value to the optional query pairs, is
                // built only for a successful sign-in.
                if (!authResponse.IsError)
                {
                    localVarPathParams.Add("user_id", Configuration.ParameterToString(userId));
                    if (labelNames != null)
                        localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "label_names", labelNames));
                    if (include != null)
                        localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "include", include));
                    if (page != null) localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "page", page));
                    if (perPage != null)
                        localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "per_page", perPage));
                    if (sortBy != null)
                        localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "sort_by", sortBy));
                    if (sortOrder != null)
                        localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "sort_order", sortOrder));
                    var localVarHttpContentType = "";
                    www = ApiClient.PrepareRequest(
                        basePath + localVarPath, "GET", localVarQueryParams, null, localVarHeaderParams,
                        localVarFormParams, localVarPostBody, localVarPathParams,
                        localVarHttpContentType, syravoCore);
                }
                else
                {
                    // The sign-in error is copied into result. IsError then skips the send below,
                    // so the null www is never used.
                    result.IsError = true;
                    result.ErrorResponse = authResponse.ErrorResponse;
                }

            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<ArticlesResponse>(null, e.Message, result);
            }
            // Reached with an error from sign-in, from the build step, or with none. Only the last
            // case sends the request.
            if (result == null || !result.IsError)
            {
                yield return www.SendWebRequest();

                try
                {
                    SyravoUtils.CheckErrorAndAssign<ArticlesResponse>(www, "", result);
                    if (!result.IsError)
                    {
                        var o = JsonUtility.FromJson<ArticlesResponse>(www.downloadHandler.text);
                        result.Result = o;
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<ArticlesResponse>(null, e.Message, result);
                }

            }
            callback(result);
            yield return null;
        }


        /// <summary>
        /// Public entry for the incremental article listing. It stores startTime and the callback,
        /// then starts sign-in and yields once.
        /// </summary>
        public IEnumerator GetArticlesIncrementalByDate(Action<SyravoResponse<ArticlesResponse>> callback, string startTime)
        {
            getArticlesIncrementalByDateResult = callback;
            startTimeGetArticlesIncrementalByDate = startTime;
            StartCoroutine(syravoAuthHandler.GetAuth(GetArticlesIncrementalByDate, false));
            yield return null;

        }

        /// <summary>
        /// Builds the incremental request only after a successful sign-in, in the same order as
        /// GetArticlesByUserId.
        /// </summary>
        public IEnumerator GetArticlesIncrementalByDate(SyravoResponse<SyravoAuthenticatedUser> authResponse, Action<SyravoResponse<ArticlesResponse>> callback, string startTime)
        {
            var result = new SyravoResponse<ArticlesResponse>();
            UnityWebRequest www = null;
            try
            {
                // start_time sits in the query part of the path but is filled as a path
                // placeholder, so it is not added to the query list.
                var localVarPath = "/api/v2/help_center/incremental/articles.json?start_time={start_time}";
                var localVarPathParams = new Dictionary<string, string>();
                var localVarQueryParams = new List<KeyValuePair<string, string>>();
                var localVarHeaderParams = new Dictionary<string, string>();
                var localVarFormParams = new Dictionary<string, object>();
                object localVarPostBody = null;

                if (!authResponse.IsError)
                {
                    // When startTime is null, no value is supplied for the {start_time}
                    // placeholder, and the request is still built and sent.
                    if (startTime != null)
                        localVarPathParams.Add("start_time", Configuration.ParameterToString(startTime));
                    var localVarHttpContentType = "";
                    www = ApiClient.PrepareRequest(
                        basePath + localVarPath, "GET", localVarQueryParams, null, localVarHeaderParams,
                        localVarFormParams, localVarPostBody, localVarPathParams,
                        localVarHttpContentType, syravoCore);
                }
                else
                {
                    // With the error copied in, the send is skipped and the callback receives the
                    // sign-in error unchanged.
                    result.IsError = true;
                    result.ErrorResponse = authResponse.ErrorResponse;
                }

            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<ArticlesResponse>(null, e.Message, result);
            }
            if (!result.IsError)
            {
                yield return www.SendWebRequest();

                try
                {
                    SyravoUtils.CheckErrorAndAssign<ArticlesResponse>(www, "", result);
                    if (!result.IsError)
                    {
                        var o = JsonUtility.FromJson<ArticlesResponse>(www.downloadHandler.text);
                        result.Result = o;
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<ArticlesResponse>(null, e.Message, result);
                }

            }
            callback(result);
            yield return null;
        }

        /// <summary>
        /// Lists categories for a locale without sign-in. sort_by and sort_order are added only
        /// when non-null.
        /// </summary>
        public IEnumerator GetCategories(Action<SyravoResponse<CategoriesResponse>> callback, string locale, string sortBy = null, string sortOrder = null)
        {
            var result = new SyravoResponse<CategoriesResponse>();
            UnityWebRequest www = null;
            try
            {
                var localVarPath = "/api/v2/help_center/{locale}/categories.json";
                var localVarPathParams = new Dictionary<string, string>();
                var localVarQueryParams = new List<KeyValuePair<string, string>>();
                var localVarHeaderParams = new Dictionary<string, string>();
                var localVarFormParams = new Dictionary<string, object>();
                object localVarPostBody = null;

                // A null locale leaves the {locale} placeholder without a value, as in the other
                // locale-based reads.
                if (locale != null)
                    localVarPathParams.Add("locale", Configuration.ParameterToString(locale));
                if (sortBy != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "sort_by", sortBy));
                if (sortOrder != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "sort_order", sortOrder));
                var localVarHttpContentType = "";
                www = ApiClient.PrepareRequest(
                    basePath + localVarPath, "GET", localVarQueryParams, null, localVarHeaderParams,
                    localVarFormParams, localVarPostBody, localVarPathParams,
                    localVarHttpContentType, syravoCore);
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<CategoriesResponse>(null, e.Message, result);
            }
            if (!result.IsError)
            {
                yield return www.SendWebRequest();

                try
                {
                    SyravoUtils.CheckErrorAndAssign<CategoriesResponse>(www, "", result);
                    if (!result.IsError)
                    {
                        var o = JsonUtility.FromJson<CategoriesResponse>(www.downloadHandler.text);
                        result.Result = o;
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<CategoriesResponse>(null, e.Message, result);
                }

            }
            callback(result);
            yield return null;
        }

        /// <summary>
        /// Fetches one section by id without sign-in. The only request parameters are the locale
        /// and section id path values.
        /// </summary>
        public IEnumerator GetSection(Action<SyravoResponse<SectionResponse>> callback, string locale, long sectionId)
        {
            var result = new SyravoResponse<SectionResponse>();
            UnityWebRequest www = null;
            try
            {
                var localVarPath = "/api/v2/help_center/{locale}/sections/{section_id}.json";
                var localVarPathParams = new Dictionary<string, string>();
                var localVarQueryParams = new List<KeyValuePair<string, string>>();
                var localVarHeaderParams = new Dictionary<string, string>();
                var localVarFormParams = new Dictionary<string, object>();
                object localVarPostBody = null;

                if (locale != null)
                    localVarPathParams.Add("locale", Configuration.ParameterToString(locale));
                // The section id is always added, whatever the locale.
                localVarPathParams.Add("section_id", Configuration.ParameterToString(sectionId));
                var localVarHttpContentType = "";
                www = ApiClient.PrepareRequest(
                    basePath + localVarPath, "GET", localVarQueryParams, null, localVarHeaderParams,
                    localVarFormParams, localVarPostBody, localVarPathParams,
                    localVarHttpContentType, syravoCore);
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<SectionResponse>(null, e.Message, result);
            }
            if (!result.IsError)
            {
                yield return www.SendWebRequest();

                try
                {
                    SyravoUtils.CheckErrorAndAssign<SectionResponse>(www, "", result);
                    if (!result.IsError)
                    {
                        var o = JsonUtility.FromJson<SectionResponse>(www.downloadHandler.text);
                        result.Result = o;
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<SectionResponse>(null, e.Message, result);
                }

            }
            callback(result);
            yield return null;
        }

        /// <summary>
        /// Lists every section for a locale without sign-in, with optional sorting only. There are
        /// no paging arguments.
        /// </summary>
        public IEnumerator GetSections(Action<SyravoResponse<SectionsResponse>> callback, string locale,
    string sortBy = null, string sortOrder = null)
        {
            var result = new SyravoResponse<SectionsResponse>();
            UnityWebRequest www = null;
            try
            {
                var localVarPath = "/api/v2/help_center/{locale}/sections.json";
                var localVarPathParams = new Dictionary<string, string>();
                var localVarQueryParams = new List<KeyValuePair<string, string>>();
                var localVarHeaderParams = new Dictionary<string, string>();
                var localVarFormParams = new Dictionary<string, object>();
                object localVarPostBody = null;

                if (locale != null)
                    localVarPathParams.Add("locale", Configuration.ParameterToString(locale));
                if (sortBy != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "sort_by", sortBy));
                if (sortOrder != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "sort_order", sortOrder));
                var localVarHttpContentType = "";
                www = ApiClient.PrepareRequest(
                    basePath + localVarPath, "GET", localVarQueryParams, null, localVarHeaderParams,
                    localVarFormParams, localVarPostBody, localVarPathParams,
                    localVarHttpContentType, syravoCore);
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<SectionsResponse>(null, e.Message, result);
            }
            if (!result.IsError)
            {
                yield return www.SendWebRequest();

                try
                {
                    SyravoUtils.CheckErrorAndAssign<SectionsResponse>(www, "", result);
                    if (!result.IsError)
                    {
                        var o = JsonUtility.FromJson<SectionsResponse>(www.downloadHandler.text);
                        result.Result = o;
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<SectionsResponse>(null, e.Message, result);
                }

            }
            callback(result);
            yield return null;
        }

        /// <summary>
        /// Lists the sections of one category without sign-in. It builds its request like
        /// GetSections, with a {category_id} path value added.
        /// </summary>
        public IEnumerator GetSectionsByCategoryId(Action<SyravoResponse<SectionsResponse>> callback, string locale, long categoryId, string sortBy = null, string sortOrder = null)
        {
            var result = new SyravoResponse<SectionsResponse>();
            UnityWebRequest www = null;
            try
            {
                var localVarPath = "/api/v2/help_center/{locale}/categories/{category_id}/sections.json";
                var localVarPathParams = new Dictionary<string, string>();
                var localVarQueryParams = new List<KeyValuePair<string, string>>();
                var localVarHeaderParams = new Dictionary<string, string>();
                var localVarFormParams = new Dictionary<string, object>();
                object localVarPostBody = null;

                if (locale != null)
                    localVarPathParams.Add("locale", Configuration.ParameterToString(locale));
                // For example, categoryId 5 and locale "en-us" fill both placeholders, giving
                // /api/v2/help_center/en-us/categories/5/sections.json.
                localVarPathParams.Add("category_id", Configuration.ParameterToString(categoryId));
                if (sortBy != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "sort_by", sortBy));
                if (sortOrder != null)
                    localVarQueryParams.AddRange(Configuration.ParameterToKeyValuePairs("", "sort_order", sortOrder));
                var localVarHttpContentType = "";
                www = ApiClient.PrepareRequest(
                    basePath + localVarPath, "GET", localVarQueryParams, null, localVarHeaderParams,
                    localVarFormParams, localVarPostBody, localVarPathParams,
                    localVarHttpContentType, syravoCore);
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<SectionsResponse>(null, e.Message, result);
            }
            if (!result.IsError)
            {
                yield return www.SendWebRequest();

                try
                {
                    SyravoUtils.CheckErrorAndAssign<SectionsResponse>(www, "", result);
                    if (!result.IsError)
                    {
                        var o = JsonUtility.FromJson<SectionsResponse>(www.downloadHandler.text);
                        result.Result = o;
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<SectionsResponse>(null, e.Message, result);
                }

            }
            callback(result);
            yield return null;
        }

        /// <summary>
        /// Public entry for an upvote. It mirrors DownvoteArticle: it stores the arguments, starts
        /// sign-in and reports only through the callback.
        /// </summary>
        public IEnumerator UpvoteArticle(Action<SyravoResponse<VoteResponse>> callback, long articleId, string requestBody = null)
        {
            upvoteArticleResult = callback;
            articleIdUpvoteArticle = articleId;
            requestBodyUpvoteArticle = requestBody;
            StartCoroutine(syravoAuthHandler.GetAuth(UpvoteArticle, false));
            yield return null;

        }

        /// <summary>
        /// Sends the upvote POST after sign-in, with the same order of steps as DownvoteArticle:
        /// build, apply a sign-in failure, send, check and parse.
        /// </summary>
        public IEnumerator UpvoteArticle(SyravoResponse<SyravoAuthenticatedUser> authResponse, Action<SyravoResponse<VoteResponse>> callback, long articleId, string requestBody = null)
        {
            var result = new SyravoResponse<VoteResponse>();
            UnityWebRequest www = null;
            try
            {
                var localVarPath = "/api/v2/help_center/articles/{article_id}/up.json";
                var localVarPathParams = new Dictionary<string, string>();
                var localVarQueryParams = new List<KeyValuePair<string, string>>();
                var localVarHeaderParams = new Dictionary<string, string>();
                var localVarFormParams = new Dictionary<string, object>();
                // The article id fills {article_id}; for example, 7 gives
                // /api/v2/help_center/articles/7/up.json.
                localVarPathParams.Add("article_id", Configuration.ParameterToString(articleId));
                var localVarHttpContentType = "";
                www = ApiClient.PrepareRequest(
                    basePath + localVarPath, "POST", localVarQueryParams, null, localVarHeaderParams,
                    localVarFormParams, null, localVarPathParams,
                    localVarHttpContentType, syravoCore);
            }
            catch (Exception e)
            {
                SyravoUtils.CheckErrorAndAssign<VoteResponse>(null, e.Message, result);
            }
            // A failed sign-in is passed on, and the request is not sent.
            if (authResponse.IsError)
            {
                result.IsError = true;
                result.ErrorResponse = authResponse.ErrorResponse;
            }
            // Both the build step and the sign-in result feed this single check.
            if (!result.IsError)
            {
                yield return www.SendWebRequest();

                try
                {
                    SyravoUtils.CheckErrorAndAssign<VoteResponse>(www, "", result);
                    if (!result.IsError)
                    {
                        var o = JsonUtility.FromJson<VoteResponse>(www.downloadHandler.text);
                        result.Result = o;
                    }
                }
                catch (Exception e)
                {
                    SyravoUtils.CheckErrorAndAssign<VoteResponse>(null, e.Message, result);
                }

            }
            callback(result);
            yield return null;
        }

        /// <summary>
        /// Must run before requests that rely on syravoCore. It replaces the base path set by the
        /// constructor, and later calls use the connection URL.
        /// </summary>
        public void Init(SyravoAuthHandler syravoAuthHandler, SyravoCore syravoCore, SyravoSettings syravoSettings)
        {
            // Dereferences syravoCore at once, so passing null throws here before any field is
            // updated.
            basePath = syravoCore.SyravoConnectionUrl;
            this.syravoCore = syravoCore;
            this.syravoAuthHandler = syravoAuthHandler;
        }

        /// <summary>
        /// Target handed to GetAuth. It starts the full DeleteVote overload with the stored vote id
        /// and callback, so the request runs in a new coroutine on this component.
        /// </summary>
        private void DeleteVote(SyravoResponse<SyravoAuthenticatedUser> authResponse)
        {
            StartCoroutine(DeleteVote(authResponse, deleteVoteResult, voteIdDeleteVote));
        }
        /// <summary>
        /// Replays DownvoteArticle from the stored fields once sign-in reports back.
        /// </summary>
        private void DownvoteArticle(SyravoResponse<SyravoAuthenticatedUser> authResponse)
        {
            StartCoroutine(DownvoteArticle(authResponse, downvoteArticleResult, articleIdDownvoteArticle, requestBodyDownvoteArticle));
        }
        /// <summary>
        /// Replays GetArticlesByUserId, passing all eight stored arguments in the same order as the
        /// public overload.
        /// </summary>
        private void GetArticlesByUserId(SyravoResponse<SyravoAuthenticatedUser> authResponse)
        {
            StartCoroutine(GetArticlesByUserId(authResponse, getArticlesByUserIdResult, userIdGetArticlesByUserId, labelNamesGetArticlesByUserId, includeGetArticlesByUserId, pageGetArticlesByUserId, perPageGetArticlesByUserId, sortByGetArticlesByUserId, sortOrderGetArticlesByUserId));
        }
        /// <summary>
        /// Replays GetArticlesIncrementalByDate with the stored start time and callback.
        /// </summary>
        private void GetArticlesIncrementalByDate(SyravoResponse<SyravoAuthenticatedUser> authResponse)
        {
            StartCoroutine(GetArticlesIncrementalByDate(authResponse, getArticlesIncrementalByDateResult, startTimeGetArticlesIncrementalByDate));
        }
        /// <summary>
        /// Replays UpvoteArticle from its stored fields. These fields hold only the latest call's
        /// values.
        /// </summary>
        private void UpvoteArticle(SyravoResponse<SyravoAuthenticatedUser> authResponse)
        {
            StartCoroutine(UpvoteArticle(authResponse, upvoteArticleResult, articleIdUpvoteArticle, requestBodyUpvoteArticle));
        }
    }
}
