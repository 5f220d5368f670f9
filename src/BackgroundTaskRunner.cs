/*
 * Every five minutes, while the player is logged in to Facebook, a coroutine refreshes scores and
 * friends' app requests. Init must supply the requester before StartBackgroundTasks runs.
 */
using UnityEngine;
using System.Collections;

public class BackgroundTaskRunner : MonoBehaviour 
{
	private const int REGEN_LIVES_MAX = 5;
	private const int SCORE_REQUEST_SLEEP_TIMES = 5;
	private const int LIFE_GENERATION_SLEEP_TIME = 30;

	private FacebookGameMetadataRequester _facebookDataRequester;

	public void Init(FacebookGameMetadataRequester facebookDataRequester)
	{
		_facebookDataRequester = facebookDataRequester;
	}

	public void StartBackgroundTasks()
	{
		StartCoroutine(RequestScoresEveryFiveMinutes());
	} 

	private IEnumerator RequestScoresEveryFiveMinutes() 
	{ 
		// Loops until the coroutine is stopped or this component is disabled or destroyed.
		while(true) 
		{ 
			// The interval is SCORE_REQUEST_SLEEP_TIMES (5) read as minutes: 5 × 60 = 300 seconds.
			yield return new WaitForSeconds((float)System.TimeSpan.FromMinutes(SCORE_REQUEST_SLEEP_TIMES).TotalSeconds);

			// When logged out, this cycle is skipped and the wait simply repeats.
			if (FB.IsLoggedIn)
			{
				_facebookDataRequester.RequestScores();
				new FacebookAppRequestsFromFriendsRequester(_facebookDataRequester.Metadata).Request();
			}
		} 
	} 
}
