/*
 * Loads friends' scores and profile pictures into FacebookGameMetadata through batched Graph API
 * requests. After Init and then Request, the friend list arrives through
 * FacebookFriendsWhoPlayClearItRequester. Its callback starts the batch executor's coroutine with
 * ParseResponseJsonFromFacebook as handler, queues score and picture requests, and asks for app
 * requests from friends. The parser reads each batch entry's body. Picture results are downloaded,
 * masked and stored. Score results are stored directly, or, when they only point to a level
 * object, trigger a follow-up request whose reply comes back through the same parser, as do paging
 * links.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using UnityEngine;
using Facebook.MiniJSON;
public class FacebookGameMetadataRequester : MonoBehaviour
{
	public const string PROFILE_PICTURE_REQUEST_FORMAT = "{0}/?fields=picture";
	private FacebookGameMetadata _gameData;
	private FacebookBatchRequestExecutor _fbBatchExecutor;
	/// <summary>
	/// Maps a level object id to the user whose action pointed at it, so the follow-up reply for
	/// that object can be credited to that user; it also stops the same object being requested
	/// twice.
	/// </summary>
	private readonly IDictionary<string, string> _facebookLevelObjectIdToUserId = new Dictionary<string, string>();
	/// <summary>
	/// Its alpha channel is the mask that Circular applies to downloaded pictures; loaded in Awake.
	/// </summary>
	private Texture2D maskImage;
	public FacebookGameMetadata Metadata
	{
		get
		{
			return this._gameData;
		}
	}
	private void Awake()
	{
		this.maskImage = (Resources.Load("Mask") as Texture2D);
	}
	/// <summary>
	/// Must be called before Request, since both requesters read these two fields.
	/// </summary>
	public void Init(FacebookGameMetadata gameData, FacebookBatchRequestExecutor batchExecutor)
	{
		this._gameData = gameData;
		this._fbBatchExecutor = batchExecutor;
	}
	public void Request()
	{
		new FacebookFriendsWhoPlayClearItRequester(this._gameData, this.OnRetrievedFriendsWhoPlayClearIt).Request();
	}
	private void OnRetrievedFriendsWhoPlayClearIt()
	{
		this._gameData.AddCurrentUserToFBIds();
		base.StartCoroutine(this._fbBatchExecutor.Execute(this.ParseResponseJsonFromFacebook));
		this.RequestScores();
		IEnumerable<string> friendsWhoPlayClearItFacebookIds = this._gameData.GetFriendsWhoPlayClearItFacebookIds();
		List<string> batchRequests = friendsWhoPlayClearItFacebookIds.Select(uid => string.Format(PROFILE_PICTURE_REQUEST_FORMAT, uid)).ToList();
		this._fbBatchExecutor.AddAll(batchRequests);
		new FacebookAppRequestsFromFriendsRequester(this._gameData).Request();
	}
	public void RequestScores()
	{
		IEnumerable<string> friendsWhoPlayClearItFacebookIds = this._gameData.GetFriendsWhoPlayClearItFacebookIds();
		// The current user's own level objects are requested directly; for each other id, up to
		// 500 beat actions are requested with their from field, so the parser can tell whose score
		// each one is.
		List<string> scoreObjectsPerFriend = friendsWhoPlayClearItFacebookIds.Select(uid => uid.Equals(FB.UserId)
			? string.Format("{0}/objects/clearitapp:level?fields=data", FB.UserId)
			: string.Format("{0}/clearitapp:beat?limit=500&fields=data,from", uid)).ToList();
		this._fbBatchExecutor.AddAll(scoreObjectsPerFriend);
	}
	private IEnumerator ParseResponseJsonFromFacebook(string json)
	{
		// A batch reply is a list with one entry per queued request, and each entry's body is a
		// JSON string parsed separately.
		List<object> batchResult = Json.Deserialize(json) as List<object>;
		foreach (Dictionary<string, object> response in batchResult)
		{
			string body = response["body"] as string;
			Dictionary<string, object> deserialisedBody = Json.Deserialize(body) as Dictionary<string, object>;
			if (deserialisedBody != null)
			{
				if (deserialisedBody.ContainsKey("picture"))
				{
					string fbId = deserialisedBody["id"] as string;
					Dictionary<string, object> picture = deserialisedBody["picture"] as Dictionary<string, object>;
					Dictionary<string, object> pictureData = picture["data"] as Dictionary<string, object>;
					string url = pictureData["url"] as string;
					bool isSilhoutte = Convert.ToBoolean(pictureData["is_silhouette"]);
					// Silhouette pictures are skipped. Each real picture is downloaded and stored
					// before the next batch entry is parsed.
					if (!isSilhoutte)
					{
						yield return base.StartCoroutine(this.DownloadPicture(url, fbId));
					}
				}
				else if (deserialisedBody.ContainsKey("data"))
				{
					List<object> dataNode = deserialisedBody["data"] as List<object>;
					// data holds a single object only in the reply to a follow-up level object
					// request queued below; its id is looked up in the map to find the user it
					// belongs to.
					if (dataNode == null)
					{
						Dictionary<string, object> singleObject = deserialisedBody["data"] as Dictionary<string, object>;
						if (singleObject != null)
						{
							string fbLevelObjectId = deserialisedBody["id"].ToString();
							this.ParseClearItAppLevelObject(this._facebookLevelObjectIdToUserId[fbLevelObjectId], singleObject, fbLevelObjectId);
						}
					}
					else
					{
						// Declared outside the loop, so an entry without from reuses the id of the
						// last entry that had one, and it stays empty while no entry has had one.
						string fbUserId = string.Empty;
						foreach (Dictionary<string, object> dictNode in dataNode)
						{
							if (dictNode.ContainsKey("data"))
							{
								Dictionary<string, object> level = dictNode["data"] as Dictionary<string, object>;
								if (dictNode.ContainsKey("from"))
								{
									Dictionary<string, object> fromNode = dictNode["from"] as Dictionary<string, object>;
									fbUserId = fromNode["id"].ToString();
								}
								// Entries without px_difficulty only reference a level object. Its
								// data is requested once per object id, and the user is remembered
								// for when the reply is parsed.
								if (!level.ContainsKey("px_difficulty"))
								{
									Dictionary<string, object> levelNode = level["level"] as Dictionary<string, object>;
									string levelObjectId = levelNode["id"].ToString();
									string relativeUrl = levelObjectId + "?fields=data";
									if (!this._facebookLevelObjectIdToUserId.ContainsKey(levelObjectId))
									{
										this._facebookLevelObjectIdToUserId.Add(levelObjectId, fbUserId);
										this._fbBatchExecutor.Add(relativeUrl, HttpMethod.GET);
									}
								}
								else if (dictNode.ContainsKey("id"))
								{
									// Entries that already carry the score are credited to the
									// user in from, or to the current player for their own
									// objects, which have no from.
									this.ParseClearItAppLevelObject(string.IsNullOrEmpty(fbUserId) ? FB.UserId : fbUserId, level, dictNode["id"] as string);
								}
							}
						}
						if (deserialisedBody.ContainsKey("paging"))
						{
							Dictionary<string, object> pagingNode = deserialisedBody["paging"] as Dictionary<string, object>;
							if (pagingNode != null && pagingNode.ContainsKey("next"))
							{
								string pagingUrl = pagingNode["next"] as string;
								if (!string.IsNullOrEmpty(pagingUrl))
								{
									// The next link is made relative by stripping the Graph host
									// so it can be queued in a batch; the next page comes back
									// through this same parser.
									string relativeUrl = pagingUrl.Replace("https://graph.facebook.com/", string.Empty);
									this._fbBatchExecutor.Add(relativeUrl, HttpMethod.GET);
								}
							}
						}
					}
				}
			}
		}
	}
	private IEnumerator DownloadPicture(string url, string fbId)
	{
		WWW picDownload = new WWW(url);
		yield return picDownload;
		// A failed download is dropped silently and the user keeps no picture.
		if (string.IsNullOrEmpty(picDownload.error))
		{
			Texture2D image = picDownload.texture;
			image = this.Circular(image);
			this._gameData.SetProfilePicture(fbId, image);
		}
	}
	private Texture2D Circular(Texture2D original)
	{
		// Keeps the original's colours and takes alpha from the mask at the same coordinates, so
		// the mask lines up only when its size matches the picture's.
		Texture2D circular = new Texture2D(original.width, original.height);
		for (int x = 0; x < original.width; x++)
		{
			for (int y = 0; y < original.height; y++)
			{
				Color maskPixel = this.maskImage.GetPixel(x, y);
				Color originalPixel = original.GetPixel(x, y);
				circular.SetPixel(x, y, new Color(originalPixel.r, originalPixel.g, originalPixel.b, maskPixel.a));
			}
		}
		circular.Apply();
		return circular;
	}
	private void ParseClearItAppLevelObject(string userId, Dictionary<string, object> level, string scoreObjectFbId)
	{
		string difficulty = level["px_difficulty"].ToString();
		int levelId = 0;
		if (level.ContainsKey("px_level"))
		{
			// The level number comes from px_level when present, otherwise from px_level_name with
			// "Level " removed, e.g. "Level 12" gives 12.
			levelId = int.Parse(level["px_level"].ToString());
		}
		else
		{
			string levelName = level["px_level_name"].ToString();
			levelId = int.Parse(levelName.Replace("Level ", string.Empty));
		}
		int score = int.Parse(level["px_score"].ToString());
		this._gameData.AddScore(score, userId, difficulty, levelId, scoreObjectFbId);
	}
}
