/*
 * Posts a completed level and score to the Graph API. Level, score, a "Level N" name and
 * difficulty are nested under data and wrapped with a title and image. The result is serialized to
 * JSON and sent as the level parameter, and the callback only logs a failure.
 */
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

class FacebookScoreSender
{
    public void PostScore(int level, int score, string difficulty)
    {
        var post = new Dictionary<string, object>();
        post["px_level"] = level;
        post["px_score"] = score;
        post["px_level_name"] = "Level " + level;
        post["px_difficulty"] = difficulty;

        var postData = new Dictionary<string, object>();
        postData["title"] = post["px_level_name"];
        postData["data"] = post;
        postData["image"] = "https://fbcdn-photos-g-a.akamaihd.net/hphotos-ak-prn1/t39.2081/851551_605903396157094_987437535_n.png";
        string postJson = Json.Serialize(postData);

        var data = new Dictionary<string, string>();
        data["level"] = postJson;

        FB.API("me/clearitapp:beat/level", HttpMethod.POST, PostScoreToFacebookCallback, data);
    }

    /// <summary>
    /// Success is silent, errors go to the Unity log, and nothing is retried.
    /// </summary>
    private void PostScoreToFacebookCallback(FBResult r)
    {
        if (!string.IsNullOrEmpty(r.Error))
        {
            Debug.Log("Failed to post score to FB: " + r.Error);
        }
    }
}
