// Stand-in for the Facebook SDK (Facebook.Unity): a sign-in, sharing and billing service, not
// rebuilt. ShareLink answers shared; Canvas.Pay answers unpaid, and only a test's own call to
// FB.Canvas.AnswerPaid makes it answer paid. MenuBase stands in for the SDK sample's menu base.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface IShareResult : IResult { }

    public interface IPayResult : IResult { }

    class Result : IShareResult, IPayResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
    }

    public static class FB
    {
        public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
        {
            Debug.Log("FB.Init");
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            Debug.Log("FB.ShareLink " + contentTitle + " | " + contentDescription + " | " + contentURL + " | " + photoURL);
            callback?.Invoke(new Result { RawResult = "shared" });
        }

        public static class Canvas
        {
            internal static bool paid;

            /// <summary>Tests only: the next payments answer paid.</summary>
            public static void AnswerPaid(bool value) => paid = value;

            public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax,
                                   string requestId, string pricepointId, string testCurrency, FacebookDelegate<IPayResult> callback)
            {
                Debug.Log("FB.Canvas.Pay " + product + " " + action + " x" + quantity);
                callback?.Invoke(paid ? new Result { RawResult = "paid" } : new Result { Cancelled = true, RawResult = "unpaid" });
            }
        }

        internal static void Reset() => Canvas.paid = false;
    }
}

namespace Facebook.Unity.Example
{
    /// <summary>Base of the SDK's sample menus: OnGUI draws the menu that GetGui lays out.</summary>
    public abstract class MenuBase : MonoBehaviour
    {
        protected abstract void GetGui();

        protected void OnGUI() => GetGui();

        protected void LabelAndTextField(string label, ref string text)
        {
            GUILayout.Label(label);
            text = GUILayout.TextField(text);
        }

        protected bool Button(string label) => GUILayout.Button(label);

        protected void HandleResult(IResult result)
        {
            Debug.Log(result == null ? "Null Response" : result.Cancelled ? "Cancelled Response: " + result.RawResult
                : !string.IsNullOrEmpty(result.Error) ? "Error Response: " + result.Error : "Success Response: " + result.RawResult);
        }
    }
}
