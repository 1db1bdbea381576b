using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Holds state for Telvivia profile, sign-out and error events; queued events run through their stored
/// delegates.
/// </summary>
public class TelviViaController : Singleton<TelviViaController>
{
    private GUIAssetLoader assetLoader;
    private AchievementManager achiManager;
    private Queue<TelviviaEvent> methodsToFire = new Queue<TelviviaEvent>();
    private bool iteratingOverAchis = false;
    private bool waitingForPicture = false;
    private string currentGamerTag;
    public bool failSilently = true;

    //Events called from the XB1 specific code
    public event Action<string, Texture2D> OnProfileFetched;
    public event Action OnSignOut;
    public event Action<string> OnError;

    /// <summary>
    /// Captures the sender and arguments with the delegate so the event can run later.
    /// </summary>
    private class TelviviaEvent
    {

        public object Sender { get; set; }
        public object Args { get; set; }

        public Action<object, object> ExecuteDel;

        public TelviviaEvent(object sender, object args, Action<object, object> exeDelegate)
        {
            this.Sender = sender;
            this.Args = args;
            this.ExecuteDel = exeDelegate;
        }

        public void Execute()
        {
            ExecuteDel(Sender, Args);
        }
    }
}
