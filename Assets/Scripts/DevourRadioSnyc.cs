/*
 * Shows a server-synced radio message as a timed banner on clients. When radioMessage changes, the
 * SyncVar hook SyncRadioMessage sets the label and restarts the Broadcast coroutine, which fades
 * the panel in, holds it and fades it out. lockTime, counted down in Update, ignores new text for
 * one second after a banner starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;


public class DevourRadioSnyc : NetworkBehaviour {

    [SyncVar(hook = "SyncRadioMessage")]
    public string radioMessage;

    private string orRadioMessage;

    [SerializeField]
    private UIPanel panel;
    [SerializeField]
    private UILabel label;

    private bool lockRadio;

    private float lockTime;

	// Update is called once per frame
	void Update () {
        if (lockTime>0)
        {
            lockTime -= Time.deltaTime;
        }
	}

    [Client]
    public void SyncRadioMessage(string mess)
    {
        radioMessage = mess;
        if (orRadioMessage!=radioMessage && lockTime<=0)
        {
            lockTime = 1f;
            orRadioMessage = radioMessage;
            label.text = radioMessage;
            StopCoroutine("Broadcast");
            StartCoroutine("Broadcast");
        }
    }

    private IEnumerator Broadcast()
    {
        float time = 0f;
        while (time<0.5f)
        {
            time += Time.deltaTime;
            // Fade-in lasts 0.5 s as alpha = time * 2 goes from 0 to 1; the hold runs to 3 s; then
            // time advances twice as fast, so alpha = 4 - time falls from 1 to 0 in 0.5 s.
            panel.alpha = time * 2;
            yield return 0;
        }

        while (time < 3f)
        {
            time += Time.deltaTime;
            
            yield return 0;
        }

        while (time <4f)
        {
            time += Time.deltaTime*2;
            panel.alpha = 4f - time;
            yield return 0;
        }

    }

    public string NetworkradioMessage
    {
        get
        {
            return radioMessage;
        }
        set
        {
            if (NetworkServer.localClientActive && !base.syncVarHookGuard)
            {
                base.syncVarHookGuard = true;
                this.SyncRadioMessage(value);
                base.syncVarHookGuard = false;
            }
            base.SetSyncVar<string>(value, ref radioMessage, 1u);
        }
    }
}
