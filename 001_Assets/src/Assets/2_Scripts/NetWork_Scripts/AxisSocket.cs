/*
 * Wraps a Socket.IO client in a scene-persistent Unity component that sends keyed requests and
 * times out any that get no reply. Build creates the object, sets certificate checking, makes the
 * Client and starts a per-frame observer coroutine. Emit and Connect record a pending key with
 * elapsed time 0 and mark the session active. Handlers registered through On clear the matching
 * pending key when data arrives. Once a key has waited more than 30 seconds, the observer raises a
 * timeout popup and drops the key. When no keys remain, the session flag goes false.
 */
using SocketIOClient;
using SocketIOClient.Messages;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using UnityEngine;


public class AxisSocket : MonoBehaviour
{
    private string address;
    private Client socket;

    /// <summary>
    /// Created eagerly, but its map stays null until BootObserver calls Init, so AddMap must not
    /// run before Build finishes.
    /// </summary>
    private SocketObserver socketObserver = new SocketObserver();

    /// <summary>
    /// TimeOut tells DeleteMap to remove the key exactly as given. None makes it treat the key as a
    /// response number.
    /// </summary>
    public enum ErrorType
    {
        None,
        TimeOut,
    };

    event Action<object,object, ErrorType, string> OnErrorTimeOut;


	/// <summary>
	/// The order matters: the address is set before CreateSocket because the Client is built from
	/// it, and BootObserver must run before any Connect or Emit.
	/// </summary>
	public static AxisSocket Build(string address)
	{
		var socketObject = new GameObject (typeof(AxisSocket).Name);
		var axisSocket = socketObject.AddComponent<AxisSocket> ();
		// Keeps the socket and its coroutine alive across scene loads.
		DontDestroyOnLoad (axisSocket);
		axisSocket.address = address;
        axisSocket.InitCertificate();

        axisSocket.CreateSocket();
        
        axisSocket.BootObserver();
        return axisSocket;
	}

    // Certificateの初期設定
    public void InitCertificate()
    {
        // Setting ServicePointManager's callback is process-wide, so it affects every connection
        // that uses it, not just this socket.
        WebRequest.DefaultWebProxy = null;
        System.Net.ServicePointManager.ServerCertificateValidationCallback = MyRemoteCertificateValidationCallback;
    }

    public bool MyRemoteCertificateValidationCallback(System.Object sender,System.Security.Cryptography.X509Certificates.X509Certificate cert ,System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors error)
    {
        // A certificate is accepted only when the platform reported no policy errors at all.
        return error == SslPolicyErrors.None;
    }

    // Socket接続作成
    private void CreateSocket()
    {
        if (socket == null)
        {
            socket = new Client(address);
        }
    }

    private void BootObserver()
    {
        socketObserver.Init();
        // The first callback does nothing. The third returns true while the session is active and
        // the key has waited at most 30 seconds, for example 30.01 seconds gives false and times
        // the key out.
        StartCoroutine(socketObserver.Observer(
        tag =>
        {
        }, key =>
        {
            if (socketObserver.isInSession) // セッション確認してるとこだった場合のみ
            {
                if (MonoSingleton<PopupWinManager>.instance != null)
                {
                    MonoSingleton<PopupWinManager>.instance.ConnectionTimeOut();
                }
            } else
            {
                if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SysDataMgr.ServerTarget.Normal)
                {
                    Debug.LogWarning("TimeOut 予期せぬエラー.");
                }
            }
            // Removes the timed-out key as is, without the response-number decrement.
            socketObserver.DeleteMap(key, ErrorType.TimeOut);
        }, 
        t => { return socketObserver.isInSession && t <= 30; }
        ));
    }

    // サーバ接続
    public void Connect()
    {
        if (socket != null)
        {
            socket.Connect();
            // "connect" is tracked like a request, so the connection attempt itself can time out.
            socketObserver.AddMap("connect");
        }
    }

    // 再接続処理
    public void ReConnect()
    {
        if (socket == null)
        {
            CreateSocket();
        }
        MonoSingleton<NetServiceMgr>.instance.InitSocketOn();
        // The key is registered before Connect so that a quick connect reply still finds it in the
        // map.
        socketObserver.AddMap("connect");
        socket.Connect();
    }

    // サーバ切断
    public void Close()
    {
        if (socket != null)
        {
            socket.Close();
            socket.Dispose();
            // Nulling the field lets ReConnect and CreateSocket build a fresh Client. On and
            // AddError attach to whichever Client exists when they are called.
            socket = null;
        }
    }

    // 接続サーバ入れ替え
    public void SwitchServerAddress(string address)
    {
        // Must precede ReConnect, because CreateSocket reads this field.
        this.address = address;
        Close();
        ReConnect();
    }


    // エラーハンドリング
    public void AddError(Action<object, object, ErrorType, string> cb)
    {
        // Throws if no Client exists yet, so this must be called after Build or ReConnect.
        socket.Error += (sender, e) =>
        {
            if (socketObserver.isInSession) // 通信中だった場合のみ
            {
                cb.Invoke(sender, e,ErrorType.None, "エラーメッセージ");
            }
            else
            {
                // 通信中以外のエラー
                if(MonoSingleton<SysDataMgr>.instance.Get_Server_target != SysDataMgr.ServerTarget.Normal)
                {
                    Debug.Log("AxisSocket AddError 予期しないエラーまたは再接続処理");
                }
                // Resets the popup state before the timeout popup is shown.
                MonoSingleton<PopupWinManager>.instance.popupNum = POPUP_NUMBER.NONE;
                MonoSingleton<PopupWinManager>.instance.ConnectionTimeOut();
            }
        };
    }

    public void AddErrorTimeOut(Action<object,object, ErrorType, string> cb)
    {
        OnErrorTimeOut += cb;
    }

    // 受信データハンドラ登録
    public void On(string key, Action<IMessage> cb)
    {
        socket.On(key, (data) => 
        {
            // The flag is read before DeleteMap because removing the last pending key calls Stop
            // and clears it. Without this, the final reply's callback would be skipped.
            bool inSession = socketObserver.isInSession;
            socketObserver.DeleteMap(key, ErrorType.None);
            if (inSession)
            {
                cb.Invoke(data);
            }
            else
            {
                if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SysDataMgr.ServerTarget.Normal)
                {
                    Debug.LogWarning("axisSocket On Error Key:" + key);
                }
            }
        });
    }

    // 送信データ
    public void Emit(string key,object obj = null)
    {
        if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SysDataMgr.ServerTarget.Normal)
        {
            Debug.Log("AxisSocket Emit 通信開始 key:" + key);
            Debug.Log("AxisSocket Emit 通信開始 obj:" + obj);
        }
        socket.Emit(key, obj);
        // The request key is tracked as pending. DeleteMap expects the reply under the next
        // number, for example emit "100" and reply "101".
        socketObserver.AddMap(key);
    }

    private class SocketObserver
    {
        public bool isInSession
        {
            get;
            private set;
        }
        Action<float> OnUpdate;
        Action<string> OnComplete;
        Func<float,bool> Predicate;
        /// <summary>
        /// Pending key mapped to seconds waited, advanced by Time.deltaTime once per frame.
        /// </summary>
        Dictionary<string, float> elapseMap;

        public IEnumerator Observer(Action<float> onUpdate, Action<string> onComplete, Func<float, bool> predicate)
        {
            this.OnUpdate = onUpdate;
            this.OnComplete = onComplete;
            this.Predicate = predicate;
            while (true)
            {
                if (isInSession)
                {
                    if (elapseMap.Count > 0)
                    {
                        // The keys are copied because OnComplete removes entries from the map
                        // during the loop.
                        List<string> keyList = new List<string>(elapseMap.Keys);
                        foreach (string key in keyList)
                        {
                            if (elapseMap.ContainsKey(key))
                            {
                                float elapse = elapseMap[key];
                                // The predicate sees the time before this frame's increment, so a
                                // key times out one frame after it passes 30 seconds.
                                bool hasNext = this.Predicate(elapse);
                                this.OnUpdate(elapse);

                                elapse += Time.deltaTime;
                                elapseMap[key] = elapse;

                                if (hasNext == false)
                                {
                                    // 보내져 오지 않은 경우 타임 아웃
                                    OnComplete(key);
                                }
                            }
                        }
                    }
                }
                // Yields once per frame for the lifetime of the owning component.
                yield return null;
            }
        }

        public void Connect(bool connect)
        {
            isInSession = connect;
        }

        // 初期化
        public void Init()
        {
            Connect(false);
            elapseMap = new Dictionary<string, float>();
        }

        public void Stop()
        {
            Connect(false);
        }

        public void AddMap(string key)
        {
            if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SysDataMgr.ServerTarget.Normal)
            {
                Debug.Log("AddMap key:" + key);
            }
            // add時点でセッション中のフラグ
            Connect(true);
            elapseMap[key] = 0;
        }

        public void DeleteMap(string key, AxisSocket.ErrorType errorType)
        {
            if (key != "connect" && key != "disconnect" && errorType != AxisSocket.ErrorType.TimeOut)
            {
                // A reply key N clears request N-1, for example "101" removes "100". Any other key
                // must be an integer string or int.Parse throws.
                key = (int.Parse(key) - 1).ToString();
            }

            // 404に対応するためにキーの存在確認をしてから次の処理をする
            if (elapseMap.ContainsKey(key))
            {
                elapseMap.Remove(key);
                if (MonoSingleton<SysDataMgr>.instance.Get_Server_target != SysDataMgr.ServerTarget.Normal)
                {
                    Debug.Log("DeleteMap Complete Key:" + key + " elapseMap Count:" + elapseMap.Count);
                }
            }

            // An empty map ends the session, which also stops the observer from ticking.
            if (elapseMap.Count <= 0)
            {
                Stop(); 
            }
        }
    }
}
