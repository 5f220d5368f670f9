/// <summary>
/// Holds an incoming app request whose fields are fixed at construction, apart from IsAccepted.
/// That flag starts false and can only become true, after which
/// FacebookGameMetadata.RemoveAcceptedRequests drops the request.
/// </summary>
public class FacebookRequest
{
    public FacebookRequest(string fromName, string fromFbId, string reqId, string message, string data)
    {
        Message = message;
        FromName = fromName;
        RequestId = reqId;
        Data = data;
        FromFbId = fromFbId;
    }

    public string Data
    {
        get;
        private set;
    }

    public string FromName
    {
        get;
        private set;
    }

    public string FromFbId
    {
        get;
        private set;
    }

    public string Message
    {
        get;
        private set;
    }

    public string RequestId
    {
        get;
        private set;
    }

    public bool IsAccepted
    {
        get;
        private set;
    }

    /// <summary>
    /// Nothing clears the flag again.
    /// </summary>
    public void SetAccepted()
    {
        IsAccepted = true;
    }
}
