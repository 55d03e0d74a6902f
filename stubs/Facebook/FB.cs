// Facebook stand-in (Facebook.Unity): Facebook is a sign-in service and is not reached. A plain
// stand-in for one stand-in user (FacebookStandIn): FB.Init initialises, a login answers on a
// later frame with an access token for that user (or cancelled, or an error, when a test sets
// FacebookStandIn.LoginAnswer), FB.API answers the "me" graph query with the fields asked for, and
// FB.Mobile.RefreshCurrentAccessToken renews the current token.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Login and token refresh both replace AccessToken.CurrentAccessToken, which IsLoggedIn and
    /// the graph query then read. All of them answer through ServiceCallbacks.NextFrame with one
    /// Result type that serves every result interface.
    /// </summary>
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }

        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    internal sealed class Result : ILoginResult, IGraphResult, IAccessTokenRefreshResult
    {
        public string Error { get; set; }

        public bool Cancelled { get; set; }

        public string RawResult { get; set; } = "";

        public AccessToken AccessToken { get; set; }

        public override string ToString() => Error ?? (Cancelled ? "cancelled" : RawResult);
    }

    /// <summary>A user's access token; kept in the player's saves, so it serialises.</summary>
    [Serializable]
    public class AccessToken
    {
        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            Permissions = permissions?.ToArray() ?? new string[0];
        }

        public static AccessToken CurrentAccessToken { get; set; }

        public string TokenString { get; }

        public string UserId { get; }

        public DateTime ExpirationTime { get; }

        public IEnumerable<string> Permissions { get; }

        public override string ToString() => $"{UserId}: {TokenString} until {ExpirationTime}";
    }

    public static class FB
    {
        public static bool IsInitialized { get; internal set; }

        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null && AccessToken.CurrentAccessToken.ExpirationTime > DateTime.Now;

        /// <summary>
        /// In this stub onHideUnity is ignored, unlike the SDK, which calls it when Facebook's own
        /// UI covers the game and again when the game is shown.
        /// </summary>
        public static void Init(Action onInitComplete, Action<bool> onHideUnity = null)
        {
            ServiceCallbacks.NextFrame(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        /// <summary>
        /// Beyond the check nothing is sent: the SDK logs an app-activation event to Facebook, but
        /// this stub logs none.
        /// </summary>
        public static void ActivateApp()
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("FB.Init() has not been called.");
            }
        }

        /// <summary>
        /// No login dialog is shown and every permission asked for is put into the token, unlike
        /// Facebook, where the user sees a dialog and may decline some.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            var asked = permissions?.ToArray() ?? new string[0];
            ServiceCallbacks.NextFrame(() =>
            {
                var result = new Result();
                if (!IsInitialized)
                {
                    result.Error = "FB.Init() has not been called.";
                }
                else if (FacebookStandIn.LoginAnswer == FacebookStandIn.Answer.Cancelled)
                {
                    result.Cancelled = true;
                    result.RawResult = "{\"cancelled\":true}";
                }
                else if (FacebookStandIn.LoginAnswer == FacebookStandIn.Answer.Error)
                {
                    result.Error = FacebookStandIn.ErrorMessage;
                }
                else
                {
                    AccessToken.CurrentAccessToken = FacebookStandIn.NewToken(asked);
                    result.AccessToken = AccessToken.CurrentAccessToken;
                    result.RawResult = JsonSerializer.Serialize(new Dictionary<string, object>
                    {
                        ["access_token"] = result.AccessToken.TokenString,
                        ["user_id"] = result.AccessToken.UserId,
                        ["permissions"] = string.Join(",", asked)
                    });
                }
                callback?.Invoke(result);
            });
        }

        /// <summary>The graph API: "me" (or the user's id) with "?fields=id,name" answers those fields of the stand-in user.</summary>
        public static void API(string query, HttpMethod method, Action<IGraphResult> callback)
        {
            ServiceCallbacks.NextFrame(() => callback?.Invoke(Graph(query, method)));
        }

        private static Result Graph(string query, HttpMethod method)
        {
            var result = new Result();
            if (!IsLoggedIn)
            {
                result.Error = "An active access token must be used to query information about the current user.";
                return result;
            }
            var parts = (query ?? "").TrimStart('/').Split('?');
            var path = parts[0];
            // Only a GET of the current user is served here; any other path or method, which the
            // real Graph API may answer, gives an error result.
            if (method != HttpMethod.GET || path != "me" && path != AccessToken.CurrentAccessToken.UserId)
            {
                result.Error = $"Unsupported request: {method} {query}";
                return result;
            }
            var fields = parts.Length > 1
                ? parts[1].Split('&').Where(p => p.StartsWith("fields=")).SelectMany(p => p.Substring(7).Split(',')).ToList()
                : new List<string> { "id", "name" };
            var user = new Dictionary<string, object>
            {
                ["id"] = AccessToken.CurrentAccessToken.UserId,
                ["name"] = FacebookStandIn.UserName
            };
            var unknown = fields.FirstOrDefault(f => !user.ContainsKey(f));
            if (unknown != null)
            {
                result.Error = $"(#100) Tried accessing nonexisting field ({unknown})";
                return result;
            }
            result.RawResult = JsonSerializer.Serialize(fields.Concat(new[] { "id" }).Distinct().ToDictionary(f => f, f => user[f]));
            return result;
        }

        public static class Mobile
        {
            /// <summary>Renews the current token: a new token string valid for another TokenLifetime.</summary>
            public static void RefreshCurrentAccessToken(Action<IAccessTokenRefreshResult> callback)
            {
                ServiceCallbacks.NextFrame(() =>
                {
                    var result = new Result();
                    var token = AccessToken.CurrentAccessToken;
                    if (!IsInitialized)
                    {
                        result.Error = "FB.Init() has not been called.";
                    }
                    else if (token == null)
                    {
                        result.Error = "No current access token to refresh.";
                    }
                    else if (token.UserId != FacebookStandIn.UserId)
                    {
                        result.Error = "The access token does not belong to a known user.";
                    }
                    else
                    {
                        AccessToken.CurrentAccessToken = FacebookStandIn.NewToken(token.Permissions);
                        result.AccessToken = AccessToken.CurrentAccessToken;
                        result.RawResult = JsonSerializer.Serialize(new Dictionary<string, object>
                        {
                            ["access_token"] = result.AccessToken.TokenString
                        });
                    }
                    callback?.Invoke(result);
                });
            }
        }
    }

    /// <summary>Host/test side of the Facebook stand-in (not a Facebook API): the stand-in user and the login's answer.</summary>
    public static class FacebookStandIn
    {
        public enum Answer
        {
            Success,
            Cancelled,
            Error
        }

        private static int issued;

        public static Answer LoginAnswer { get; set; }

        public static string ErrorMessage { get; set; } = "Login failed (stand-in error)";

        public static string UserId { get; set; } = "10000000000001";

        public static string UserName { get; set; } = "Stand-in User";

        public static TimeSpan TokenLifetime { get; set; } = TimeSpan.FromDays(60);

        /// <summary>Back to the start: not initialised, logged out, logins succeed.</summary>
        public static void Reset()
        {
            LoginAnswer = Answer.Success;
            ErrorMessage = "Login failed (stand-in error)";
            UserId = "10000000000001";
            UserName = "Stand-in User";
            TokenLifetime = TimeSpan.FromDays(60);
            FB.IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
            ServiceCallbacks.Clear();
        }

        /// <summary>A token for the stand-in user: "standin-{UserId}-{serial}-{random}".</summary>
        internal static AccessToken NewToken(IEnumerable<string> permissions) =>
            new AccessToken($"standin-{UserId}-{++issued}-{Guid.NewGuid():N}", UserId, DateTime.Now + TokenLifetime, permissions);
    }
}
