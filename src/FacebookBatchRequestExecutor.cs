/*
 * Queues Graph API requests with their HTTP methods and sends them in batches of at most 20 from a
 * coroutine that never ends. Each successful response body is handed to a coroutine the caller
 * supplies. Add and AddAll append to two parallel lists under a lock, and Execute takes from the
 * front of both together, so each request stays paired with its method. Execute must be started
 * with StartCoroutine. It polls with a wait that drops to 0.1s while work is queued and grows
 * while the queue size stays the same.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

public class FacebookBatchRequestExecutor : MonoBehaviour
{
    public delegate IEnumerator BatchRequestCallback(string json);

    private const int NUMBER_TO_REQUEST = 20;

    int _lastCountNumber;
    /// <summary>
    /// Set when the queue size matched the previous poll, so a batch smaller than the limit goes
    /// out once no new requests are arriving.
    /// </summary>
    bool _lastCountNumberUnchanged;

    private readonly List<string> _requests = new List<string>();
    private readonly List<HttpMethod> _requestTypes = new List<HttpMethod>();
    private object _requestsLockObj = new object();

    public void Add(string request, HttpMethod type)
    {
        lock (_requestsLockObj)
        {
            _requests.Add(request);
            _requestTypes.Add(type);
        }
    }

    public void AddAll(IEnumerable<string> requests)
    {
        lock (_requestsLockObj)
        {
            _requests.AddRange(requests);
            foreach (var request in requests)
            {
                // Bulk additions are always GET, which keeps _requestTypes the same length as
                // _requests.
                _requestTypes.Add(HttpMethod.GET);
            }
        }
    }

    private IEnumerable<string> BuildBatchRequest(IEnumerable<string> req, IEnumerable<HttpMethod> types)
    {
        var toReturn = new List<string>();
        int index = 0;
        foreach (var request in req)
        {
            var dict = new Dictionary<string, string>();
            dict["method"] = types.ElementAt(index).ToString();
            dict["relative_url"] = WWW.EscapeURL(request);
            string serializedJSON = Json.Serialize(dict);
            toReturn.Add(serializedJSON);
            index++;
        }
        return toReturn;
    }

    public IEnumerator Execute(BatchRequestCallback callback)
    {
        float waitTime = 1f;
        while (true)
        {
            if (_requests.Count > 0)
            {
                // Example with 5 queued: the first poll sees 5 after 0 and waits 0.1s. The second
                // poll sees 5 again, sets the flag and waits 0.6s. The third poll sends all 5.
                if (_requests.Count > NUMBER_TO_REQUEST || _lastCountNumberUnchanged)
                {
                    _lastCountNumberUnchanged = false;
                    List<HttpMethod> requestTypes;
                    List<string> requests;
                    lock (_requestsLockObj)
                    {
                        int numToReq = NUMBER_TO_REQUEST;
                        if (numToReq > _requests.Count)
                        {
                            numToReq = _requests.Count;
                        }
                        requestTypes = _requestTypes.Take(numToReq).ToList();
                        _requestTypes.RemoveRange(0, numToReq);
                        requests = _requests.Take(numToReq).ToList();
                        _requests.RemoveRange(0, numToReq);
                    }

                    yield return StartCoroutine(MakeBatchRequest(BuildBatchRequest(requests, requestTypes), callback));
                }
                waitTime = 0.1f;
            }
            if (_requests.Count == _lastCountNumber)
            {
                _lastCountNumberUnchanged = true;
                // Growth stops once the wait reaches about 10 seconds, capping the idle polling
                // interval.
                if (waitTime < 10f)
                {
                    waitTime += 0.5f;
                }
            }
            _lastCountNumber = _requests.Count;
            yield return new WaitForSeconds(waitTime);
        }
    }

    private IEnumerator MakeBatchRequest(IEnumerable<string> batchRequest, BatchRequestCallback callback)
    {
        string request = string.Format("https://graph.facebook.com/?batch=[{0}]&method=post&access_token={1}", 
            string.Join(",", batchRequest.ToArray()), FB.AccessToken);
        var www = new WWW(request);
        yield return www;
        // On an error or an empty body the callback is skipped, and because these requests were
        // already removed from the queue they are not sent again.
        if (string.IsNullOrEmpty(www.error) && !string.IsNullOrEmpty(www.text))
        {
            yield return StartCoroutine(callback(www.text));
        }
    }

    public void ClearRequests()
    {
        lock (_requestsLockObj)
        {
            _requests.Clear();
            _requestTypes.Clear();
        }
    }
}
