// Stand-in for the phone's Java side (the game's activity, the sign-in SDK, the stores, the licence service and the OS calls behind AndroidJavaClass/AndroidJavaObject): plain answers from this machine, a guest sign-in, unpaid purchases and a refused licence, sent back to the named object through SendMessage on a later frame. Compiled into the UnityEngine stand-in assembly.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace AndroidStandIn
{
    /// <summary>
    /// What the Java half of the Android player answers. AndroidJavaClass/AndroidJavaObject hand
    /// every Call, Call&lt;T&gt;, CallStatic and GetStatic here by Java class name and method (or
    /// field) name. A value the code reads at once (names, paths) is returned; an answer the code
    /// waits for is queued and delivered at the start of the next frame, as UnitySendMessage does:
    /// GameObject.Find(objectName), then SendMessage(method, text). A class or method the phone
    /// does not have throws AndroidJavaException, as the Java bridge does.
    /// </summary>
    public static class JavaSide
    {
        /// <summary>The Unity player's class, whose static currentActivity is the game's activity.</summary>
        public const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";

        /// <summary>The game's activity class; its static SelfActivity is the running activity.</summary>
        public const string ActivityClass = "com.company.game.MainActivity";

        /// <summary>The game's package name.</summary>
        public const string PackageName = "com.company.game";

        /// <summary>The package that installed the game: the Google Play store, so AndroidData.Market is GooglePlay.</summary>
        public const string InstallerPackageName = "com.android.vending";

        const string InstallerClass = "com.calsanex.installer.APKInstaller";
        const string JavaLangClass = "java.lang.Class";
        const string PackageManagerClass = "android.content.pm.PackageManager";

        // Where the answers go: the objects the game's receivers sit on.
        const string JaguarReceiver = "JaguarSDKWrapper";
        const string BinderReceiver = "CommonNativeBinder";
        const string MessageReceiver = "NativeMessageReceiver";
        const string LicenceReceiver = "GoogleLVL";

        struct Message
        {
            public string objectName;
            public string methodName;
            public string value;
        }

        static List<Message> s_pending = new List<Message>();
        static readonly List<string> s_owned = new List<string>();
        static string s_sessionID;

        /// <summary>
        /// Off: every purchase answers cancelled and nothing is owned. Only a test's own call turns
        /// it on, to have the next purchases answer paid (with a made-up receipt and no signature,
        /// for the server to judge); no start, scene or setting sets it, and EnginePlayer.Reset
        /// turns it off again.
        /// </summary>
        public static bool PaysPurchases { get; set; }

        /// <summary>
        /// The guest's session id, made on this machine the first time the sign-in screen is shown
        /// and kept for the rest of the run (20 hex digits: the login packet's session id holds 20
        /// bytes). Saved nowhere.
        /// </summary>
        public static string GuestSessionID
        {
            get
            {
                if (s_sessionID == null)
                    s_sessionID = Guid.NewGuid().ToString("N").Substring(0, 20);
                return s_sessionID;
            }
        }

        // ---- the bridge ---------------------------------------------------------------------

        /// <summary>A static field of a Java class (AndroidJavaClass.GetStatic).</summary>
        internal static object GetStatic(string className, string fieldName)
        {
            if (className == UnityPlayerClass && fieldName == "currentActivity")
                return new AndroidJavaObject(ActivityClass);
            if (className == ActivityClass && fieldName == "SelfActivity")
                return new AndroidJavaObject(ActivityClass);
            throw NoSuch("field", className, fieldName);
        }

        /// <summary>A static method of a Java class (AndroidJavaClass.CallStatic).</summary>
        internal static object CallStatic(string className, string methodName, object[] args)
        {
            if (className == InstallerClass && methodName == "InstallAPK")
            {
                // Nothing is installed on this machine.
                Debug.Log("(Java) APKInstaller.InstallAPK: nothing is installed here. path : " + Arg(args, 1));
                return null;
            }
            throw NoSuch("method", className, methodName);
        }

        /// <summary>A method of a Java object (AndroidJavaObject.Call / Call&lt;T&gt;).</summary>
        internal static object Call(string className, string methodName, object[] args)
        {
            if (className == JavaLangClass && methodName == "getName")
                return ActivityClass;
            if (className == PackageManagerClass && methodName == "getInstallerPackageName")
                return InstallerPackageName;
            if (className == ActivityClass)
                return CallActivity(methodName, args);
            throw NoSuch("method", className, methodName);
        }

        static object CallActivity(string methodName, object[] args)
        {
            switch (methodName)
            {
            // ---- the activity and the OS ----
            case "getClass":
                return new AndroidJavaObject(JavaLangClass);
            case "getPackageManager":
                return new AndroidJavaObject(PackageManagerClass);
            case "getPackageName":
                return PackageName;
            case "RequestSourcePath":
                // The package's path: here the folder the program runs from. The void form sends nothing back.
                return AppContext.BaseDirectory.TrimEnd('/', '\\');

            // ---- the sign-in SDK (JaguarSDKWrapper) ----
            case "ShowLoginUI":
                // A guest signs in: sid, ipCheck "0" (no third-party payment), account type GUEST.
                Post(JaguarReceiver, "OnLoginUI_CallBack", Json(
                    "sid", GuestSessionID,
                    "ipCheck", "0",
                    "accType", "GUEST"));
                return null;
            case "ShowMemberBindUI":
                // Binding fails: only "SUCCESS" counts as bound.
                Post(JaguarReceiver, "OnMemberBindUI_CallBack", "FAIL");
                return null;
            case "ShowCustomerServiceUI":
                // No customer service here. (The receiver counts any answer as the page closed.)
                Post(JaguarReceiver, "OnCustomerServiceUI_CallBack", "FAIL");
                return null;
            case "ShowCashUI":
                // Third-party payment: the payment screen closes with nothing paid. (The receiver
                // counts any answer as the screen closed; a payment would be credited by the server.)
                Post(JaguarReceiver, "OnCashUI_CallBack", "CANCEL");
                return null;
            case "onRoleCreate":
                return null;

            // ---- the generic store kit (CommonAndroidNativeKit: TStore, Naver, Olleh) ----
            case "RequestOpenMarket":
                Post(BinderReceiver, "ReplyOpenMarketComplete", "OK");
                return null;
            case "RequestPurchaseItem":
                {
                    string sku = Arg(args, 0);
                    if (!PaysPurchases)
                    {
                        Post(BinderReceiver, "ReplyPurchaseItemError", "USER_CANCELED");
                        return null;
                    }
                    Post(BinderReceiver, "ReplyPurchaseItemComplete", sku);
                    Post(BinderReceiver, "ReplyPurchaseItemReceipt", ReceiptCode(sku));
                    Post(BinderReceiver, "ReplyPurchaseItemJsonObject", PurchaseJson(sku));
                    return null;
                }
            case "RequestCloseMarket":
                Post(BinderReceiver, "ReplyCloseMarketComplete", "OK");
                return null;
            case "RequestRegisterGCM":
                // No push service on this machine.
                Post(BinderReceiver, "ReplyPushIDError", "SERVICE_NOT_AVAILABLE");
                return null;
            case "RequestInventory":
            case "RequestConsumeItem":
            case "RequestConsumeAll":
            case "AddSkuForDetail":
            case "RequestItemDetailInfo":
                // The code has no receiver for these answers.
                return null;

            // ---- Google Play billing (GooglePlay, answered through NativeMessageReceiver.OnReceive) ----
            case "OpenMarket":
                Post(MessageReceiver, "OnReceive", Native("GooglePlayOpenMarket", "True", "0", ""));
                return null;
            case "CloseMarket":
            case "AddSkuForDetailInfo":
                return null;
            case "GetSkuDetailInfo":
                // No prices are known here: no detail is added.
                Post(MessageReceiver, "OnReceive", Native("GooglePlayGetSkuDetailInfo", "True", "0", ""));
                return null;
            case "GetInventory":
                foreach (string owned in s_owned)
                    Post(MessageReceiver, "OnReceive", Native("GooglePlayAddReceipt", owned, "", PurchaseJson(owned)));
                Post(MessageReceiver, "OnReceive", Native("GooglePlayGetInventory", "True", "0", ""));
                return null;
            case "Purchase":
                {
                    // GooglePlay.Purchase(sku, price); Qihoo360.Purchase sends twelve arguments.
                    if (args != null && args.Length > 2)
                        return PurchaseQihoo360();
                    string sku = Arg(args, 0);
                    if (!PaysPurchases)
                    {
                        // IAB_UserCanceled.
                        Post(MessageReceiver, "OnReceive", Native("GooglePlayPayment", "False", "1", "User canceled."));
                        return null;
                    }
                    s_owned.Add(sku);
                    Post(MessageReceiver, "OnReceive", Native("GooglePlayAddReceipt", sku, "", PurchaseJson(sku)));
                    Post(MessageReceiver, "OnReceive", Native("GooglePlayPayment", "True", "0", ""));
                    return null;
                }
            case "Consume":
                {
                    string sku = Arg(args, 0);
                    if (s_owned.Remove(sku))
                        Post(MessageReceiver, "OnReceive", Native("GooglePlayConsume", "True", "0", ""));
                    else
                        // IAB_ItemNotOwned.
                        Post(MessageReceiver, "OnReceive", Native("GooglePlayConsume", "False", "8", "Item not owned."));
                    return null;
                }

            // ---- the regional store (Qihoo360, answered through NativeMessageReceiver.OnReceive) ----
            case "InitQihoo360":
                Post(MessageReceiver, "OnReceive", Native("Qihoo360Init", "True", "", ""));
                return null;
            case "DestroyQihoo360":
                return null;
            case "Login360":
                // Nobody signs in to this store.
                Post(MessageReceiver, "OnReceive", Native("Qihoo360Login", "False", "", ""));
                return null;

            // ---- Google sign-in and games (GooglePlus) ----
            case "RequestGooglePlusLogin":
            case "OpenAchievement":
            case "OpenLeaderboard":
            case "PushAchievement":
            case "SetScore":
                // No Google Play games services here. GooglePlus's OnRecv*/OnReply* take two
                // strings and sit on no object, so no message could reach them: nothing is sent.
                Debug.Log("(Java) " + methodName + ": no Google Play games services here.");
                return null;

            // ---- the licence service and expansion files (GooglePlayDownloader) ----
            case "RequestGoogleLVL":
                // The licence check always refuses.
                Post(LicenceReceiver, "ReplyLicenseCheckNotAllow", "NOT_LICENSED");
                return null;
            case "FetchOBB":
                // Nothing is downloaded.
                return null;
            }
            throw NoSuch("method", ActivityClass, methodName);
        }

        static object PurchaseQihoo360()
        {
            if (!PaysPurchases)
                Post(MessageReceiver, "OnReceive", Native("Qihoo360Payment", "False", "1", "cancelled"));
            else
                Post(MessageReceiver, "OnReceive", Native("Qihoo360Payment", "True", "0", ""));
            return null;
        }

        // ---- answers ------------------------------------------------------------------------

        static void Post(string objectName, string methodName, string value)
        {
            s_pending.Add(new Message { objectName = objectName, methodName = methodName, value = value });
        }

        /// <summary>
        /// Called by the player at the start of each frame: delivers what was sent before it, in
        /// order. What the receivers send meanwhile waits for the next frame.
        /// </summary>
        internal static void DeliverPending()
        {
            if (s_pending.Count == 0)
                return;
            List<Message> messages = s_pending;
            s_pending = new List<Message>();
            foreach (Message message in messages)
            {
                GameObject go = GameObject.Find(message.objectName);
                if (go == null)
                {
                    Debug.LogWarning("(Java) SendMessage: object " + message.objectName + " not found! (" + message.methodName + ")");
                    continue;
                }
                Messages.SendMessage(go, message.methodName, message.value, true, SendMessageOptions.RequireReceiver);
            }
        }

        /// <summary>EnginePlayer.Reset: drops the undelivered answers and what was bought, and turns PaysPurchases off.</summary>
        internal static void Reset()
        {
            s_pending.Clear();
            s_owned.Clear();
            PaysPurchases = false;
        }

        /// <summary>The JSON NativeMessageReceiver.OnReceive reads: {"id", "param1", "param2", "param3"}.</summary>
        static string Native(string id, string param1, string param2, string param3)
        {
            return Json("id", id, "param1", param1, "param2", param2, "param3", param3);
        }

        static string Json(params string[] keysAndValues)
        {
            Dictionary<string, string> map = new Dictionary<string, string>();
            for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
                map[keysAndValues[i]] = keysAndValues[i + 1];
            return JsonSerializer.Serialize(map);
        }

        static string ReceiptCode(string sku)
        {
            return "receipt-" + sku;
        }

        static string PurchaseJson(string sku)
        {
            return Json(
                "orderId", "standin." + sku,
                "packageName", PackageName,
                "productId", sku,
                "purchaseState", "0",
                "purchaseToken", "standin-token-" + sku);
        }

        static string Arg(object[] args, int index)
        {
            if (args == null || index >= args.Length || args[index] == null)
                return "";
            return args[index].ToString();
        }

        static AndroidJavaException NoSuch(string what, string className, string name)
        {
            return new AndroidJavaException(string.Format("java.lang.NoSuch{0}Error: no {1} {2} in class {3}",
                what == "field" ? "Field" : "Method", what, name, className));
        }
    }
}
