using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using Game.Managers;
using Game.Match;
using UnityEngine;

namespace Garmerel.Server
{
    /// <summary>
    /// The client of the maker's HTTP endpoint (the canvas call) at the backend settings' URL. The
    /// reply is read as JSON of the asked type, and the callback runs on the main thread.
    /// </summary>
    public class GameServer
    {
        public enum ResponseStatus
        {
            Success,
            NetworkError,
            ParseError
        }

        private static GameServer _instance;
        private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public static GameServer Instance
        {
            get { return _instance ?? (_instance = new GameServer()); }
        }

        public void TrySendRequest<T>(Query query, Action<ResponseStatus, T> callback)
        {
            var url = GMatch.Instance.backendSettings.CanvasUrl + "?" + query;
            var request = _client.GetStringAsync(url);
            GameThreadManager.Instance.StartCoroutine(WaitResponse(request, callback));
        }

        IEnumerator WaitResponse<T>(Task<string> request, Action<ResponseStatus, T> callback)
        {
            while (!request.IsCompleted)
                yield return null;

            if (request.Status != TaskStatus.RanToCompletion)
            {
                callback(ResponseStatus.NetworkError, default(T));
                yield break;
            }
            T response;
            try
            {
                response = JsonUtility.FromJson<T>(request.Result);
            }
            catch (Exception)
            {
                callback(ResponseStatus.ParseError, default(T));
                yield break;
            }
            callback(ResponseStatus.Success, response);
        }
    }
}
