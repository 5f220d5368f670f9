/*
 * Holds a friend's id, first name, whether they play, and a profile picture that stays null until
 * SetProfilePicture supplies one. The other fields are fixed at construction.
 */
using UnityEngine;

public class FacebookUser
{
    public FacebookUser(string first, string id, bool playsClearIt)
    {
        UserId = id;
        FirstName = first;
        PlaysClearIt = playsClearIt;
    }

    public Texture2D ProfilePicture
    {
        get; 
        private set;
    }

    public string FirstName
    {
        get; 
        private set;
    }

    public string UserId
    {
        get; 
        private set;
    }

    public bool PlaysClearIt
    {
        get;
        private set;
    }

    public void SetProfilePicture(Texture2D tex)
    {
        ProfilePicture = tex;
    }
}
