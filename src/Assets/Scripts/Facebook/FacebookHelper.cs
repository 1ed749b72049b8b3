/*
 * Wraps the Facebook SDK in static helpers for init, a two-step login, Graph API calls for
 * pictures, names and scores, and score submission, all reporting through callbacks that receive
 * null or false on failure. Every Graph call goes through CallApi, which retries once after
 * refreshing an expired access token. Login and the leaderboard refresh run as coroutines on
 * SceneController.Instance, each guarded by a static field so only one runs at a time. The static
 * User and Leader hold the current player and the first entry of the sorted score list; Logout
 * clears both, so callbacks re-check them before writing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alpha;
using Facebook.Unity;
using NiceJson;
using UnityEngine;

public static class FacebookHelper
{
	public static FBUserData User;
	public static FBUserData Leader;

	public static string[] READ_PERMISSIONS = new[] {"user_friends"};
	public static string[] PUBLISH_PERMISSIONS = new[] {"publish_actions"};

	public static readonly Vector2 DEFAULT_AVATAR_SIZE = new Vector2(85f, 85f);

	/// <summary>
	/// Non-null while the login coroutine runs; it is cleared before the callback fires, which lets
	/// the callback start a new login.
	/// </summary>
	private static Coroutine _loginCoroutine = null;
	private static Coroutine _requestScoresCoroutine = null;
	
	public static void Init(InitDelegate onInitComplete = null)
	{
		// When the SDK is already initialized, the callback runs synchronously and FB.Init is not
		// called again.
		if (FB.IsInitialized)
		{
			if (onInitComplete != null)
				onInitComplete();
			return;
		}

		FB.Init(() =>
		        {
					// The callback runs even when initialization failed, so callers must check
					// FB.IsInitialized themselves; the hide-unity handler passed below does
					// nothing.
					if (FB.IsInitialized)
						FB.ActivateApp();

			        if (onInitComplete != null)
				        onInitComplete();
		        },
		        isShown => { });
	}
	
	public static void Login(FacebookDelegate<ILoginResult> callback)
	{
		// A second call while a login is in progress only logs an error, and its callback is never
		// invoked.
		if (_loginCoroutine != null)
		{
			Debug.LogError("FacebookHelper.Login(): you can't call tihs method twice");
			return;
		}

		_loginCoroutine = SceneController.Instance.StartCoroutine(LoginCoroutine(callback));
	}

	private static IEnumerator LoginCoroutine(FacebookDelegate<ILoginResult> callback)
	{
		// trigger is 0 while waiting for the SDK, 1 on success and -1 on error or cancel; the SDK
		// callback sets it and the loops below poll it once per frame.
		int trigger = 0;
		ILoginResult result = null;

		FB.LogInWithReadPermissions(READ_PERMISSIONS, res =>
		                                             {
														 var parser = new FBResultParser(res);

														 result = res;

														 if (parser.Success && !res.Cancelled)
															 trigger = 1;
														 else
														 {
															 Debug.LogError(parser.ErrorMessage);
															 trigger = -1;
														 }
		                                             });

		while (trigger == 0)
			yield return null;

		// If read permissions fail, the callback gets the read result and publish permissions are
		// never requested.
		if (trigger == -1)
		{
			_loginCoroutine = null;

			if (callback != null)
				callback(result);
			yield break;
		}

		yield return new WaitForSeconds(1.5f);
		
		trigger = 0;

		FB.LogInWithPublishPermissions(PUBLISH_PERMISSIONS, res =>
		               {
						   var parser = new FBResultParser(res);

						   result = res;

						   if (parser.Success && !res.Cancelled)
							   trigger = 1;
						   else
						   {
							   Debug.LogError(parser.ErrorMessage);
							   trigger = -1;
						   }
		               });

		while (trigger == 0)
			yield return null;

		// A failed publish step logs out entirely, clearing User and Leader, even though read
		// permissions were granted; the callback then receives the publish result.
		if (trigger == -1)
			Logout();
		
		_loginCoroutine = null;

		if (callback != null)
			callback(result);
	}
	
	public static void Logout()
	{
		FB.LogOut();
		User = null;
		Leader = null;
	}

	private static void CallApi(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null, bool refreshAccessTokenIfNeed = true)
	{
		FB.API(query, method,
		       res =>
		       {
				   var parser = new FBResultParser(res);

				   if (parser.Success)
					   callback(res);
				   else if (refreshAccessTokenIfNeed && parser.ErrorKind == FBErrorKind.AccessTokenExpiration)
				   {
					   // An expired token triggers one refresh and one retry with
					   // refreshAccessTokenIfNeed set to false, so a second expiry ends in
					   // callback(null) rather than looping.
					   FB.Mobile.RefreshCurrentAccessToken(res2 =>
					   {
						   Debug.LogFormat("Facebook REFRESH TOKEN: result = '{0}'", res2.RawResult);

						   var parser2 = new FBResultParser(res2);

						   if (parser2.Success)
							   CallApi(query, method, callback, formData, false);
						   else
							   callback(null);
					   });
				   }
				   else
					   callback(null);
		       }, formData);
	}

	public static void RequestUserPicture(Action<Texture2D> callback, string userId = "me", int? width = null, int? height = null, string type = null)
	{
		if (callback == null)
			return;

		if (!FB.IsLoggedIn)
		{
			callback(null);
			return;
		}

		var formData = new Dictionary<string, string>();
		if (type != null) 
			formData.Add("type", type);

		// Missing sizes default to DEFAULT_AVATAR_SIZE, 85 by 85; the sizes and the optional type
		// travel as form data on the GET request.
		if (!width.HasValue)
			width = (int) DEFAULT_AVATAR_SIZE.x;
		
		if (!height.HasValue)
			height = (int) DEFAULT_AVATAR_SIZE.y;
		
		formData.Add("height", height.Value.ToString());
		formData.Add("width", width.Value.ToString());
		CallApi(userId + "/picture", HttpMethod.GET,
		        res =>
		        {
			        var parser = new FBResultParser(res);
			        if (parser.Success)
				        callback(res.Texture);
			        else
                        callback(null);
		        }, formData);
	}

	public static void RequestUserIdAndName(Action<FBUserData> callback, string userId = "me")
	{
		if (callback == null)
			return;

		if (!FB.IsLoggedIn)
		{
			callback(null);
			return;
		}

		CallApi(userId + "?fields=id,name", HttpMethod.GET,
		        res =>
		        {
			        var parser = new FBResultParser(res);
			        // An empty body, or JSON that parses to null, yields a null FBUserData.
			        if (parser.Success && !string.IsNullOrEmpty(res.RawResult))
			        {
				        JsonNode json = JsonNode.ParseJsonString(res.RawResult);
				        FBUserData data = null;

				        if (json != null)
					        data = new FBUserData(json);

				        callback(data);
			        }
			        else
                        callback(null);
		        });
	}

	public static void RequestScores(Action<FBUserData[]> callback)
	{
		if (callback == null)
			return;

		if (!FB.IsLoggedIn)
		{
			callback(null);
			return;
		}
		
		// Scores are read for the whole app, not for one user.
		string appId = FB.AppId;
		CallApi(appId + "/scores", HttpMethod.GET,
		        res =>
		        {
			        var parser = new FBResultParser(res);
			        if (parser.Success && !string.IsNullOrEmpty(res.RawResult))
			        {
				        var json = JsonNode.ParseJsonString(res.RawResult);
				        var data = json["data"];

				        // No entries yields null rather than an empty array, so callers treat "no
				        // scores" the same as an error.
				        if (data == null || data.Count == 0)
				        {
					        callback(null);
					        return;
				        }

				        var result = new FBUserData[data.Count];
				        for (var i = 0; i < data.Count; i++)
				        {
					        // Each entry's user node fills the FBUserData; a missing score reads
					        // as 0.
					        result[i] = new FBUserData(data[i]["user"]);
					        result[i].Score = data[i].GetInt("score", 0);
				        }

						callback(result);
			        }
			        else
				        callback(null);
		        });
	}

	public static void SubmitScores(int score = -1, Action<bool> callback = null)
	{
		// A negative score means "use User.Score", so the call fails when no User is loaded; for
		// example, SubmitScores() with User.Score 120 posts 120.
		if (!FB.IsLoggedIn || (score < 0 && User == null))
		{
			if (callback != null)
				callback(false);
			return;
		}

		if (score < 0)
			score = User.Score;

		var formData = new Dictionary<string, string>();
		formData.Add("score", score.ToString());
		CallApi("me/scores", HttpMethod.POST, res =>
		                                     {
												 if (callback == null)
													 return;

												 var parser = new FBResultParser(res);
		                                         callback(parser.Success);
		                                     }, formData);
	}

	public static void RequestUserData()
	{
		RequestUserIdAndName(data =>
		                     {
								 // User is overwritten even with null on failure; the picture is
								 // fetched only when the new User has none.
								 User = data;
								 if (User != null && User.Picture == null)
		                             RequestUserPicture(tex =>
		                                                {
															// Logout may clear User before the picture arrives,
															// hence the null check.
															if (User != null)
		                                                        User.Picture = tex;
		                                                });
		                     });
	}

	public static bool RequestScores()
	{
		// Returns false when a refresh is already running; there is no callback, and results land
		// in User and Leader.
		if (_requestScoresCoroutine != null)
			return false;

		_requestScoresCoroutine = SceneController.Instance.StartCoroutine(RequestScoresCoroutine());
		return true;
	}

	public static IEnumerator RequestScoresCoroutine()
	{
		yield return null;
		var trigger = false;
		FBUserData[] users = null;

		RequestScores(arr =>
		              {
						  users = arr;
						  trigger = true;
		              });

		// Polls once per frame until RequestScores calls back, which it does on every path,
		// including with null.
		while (!trigger)
			yield return null;

		List<FBUserData> leaders = null;
		if (users != null)
		{
			leaders = users.ToList();
			// Sort uses FBUserData's own comparison and leaders[0] is taken as the leader; users
			// keeps the server order.
			leaders.Sort();
		}

		// An empty or failed result leaves User and Leader untouched.
		if (leaders == null || leaders.Count == 0)
		{
			_requestScoresCoroutine = null;
			yield break;
		}

		//Change player score
		if (User != null)
			for (var i = 0; i < users.Length; i++)
			{
				if (users[i].Id == User.Id)
				{
					// The local score only rises: local 50 and server 80 gives 80, while local 90
					// and server 80 keeps 90.
					if (users[i].Score > User.Score)
						User.Score = users[i].Score;
					break;
				}

				// Yields one frame per non-matching entry, so a long list is scanned across
				// several frames.
				yield return null;
			}

		//request user picture and change Leader data if needed
		if (Leader == null || Leader.Id != leaders[0].Id)
			Leader = leaders[0];
		else
			Leader.Score = leaders[0].Score;

		// Keeping the same object when the Id matches preserves its loaded Picture; a new leader
		// starts without one, so its picture is requested by its Id.
		if (Leader.Picture == null)
			RequestUserPicture(tex =>
			                   {
								   if (Leader != null)
			                           Leader.Picture = tex;
			                   }, Leader.Id);

		_requestScoresCoroutine = null;
	}
}
