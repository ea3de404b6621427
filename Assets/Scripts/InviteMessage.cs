/*
 * Slides a team-invite panel between startPos and endPos and shows the queued invites one at a
 * time. Update starts the slide-in when invites are waiting and startLock allows it. The slide-in
 * shows the first invite. Refusing shows the next invite, or slides the panel out if none is left.
 * Accepting drops the waiting invites and slides out. The slide-out resets both locks, so Update
 * can show later invites.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class InviteMessage : MonoBehaviour {

    public struct InviteData
    {
        public string nickName;
        public Guid teamID;
    }

    public Queue<InviteData> inviteQueue = new Queue<InviteData>();

    public Vector3 startPos;
    public Vector3 endPos;

    [SerializeField]
    private UILabel messageLable;

    [SerializeField]
    private UILabel teamLabel;

    /// <summary>
    /// True while the panel is retracted; it is cleared while an invite is on screen so Update does
    /// not start overlapping slide-ins.
    /// </summary>
    private bool startLock = true;

    /// <summary>
    /// Stops repeated refusals from starting a second slide-out while one is running.
    /// </summary>
    private bool endLock = true;

    void Update()
    {
        if(inviteQueue.Count>0)
        {
            if(startLock)
            {
                startLock = false;
                StartCoroutine(StartMoveIEnumerator());
            }


        }
    }

    /// <summary>
    /// 同意加入队伍
    /// </summary>
    public void OkButton()
    {
        // Discards every pending invite so none appears after the panel retracts.
        inviteQueue.Clear();
        StartCoroutine(EndMoveIEnumerator());



    }

    /// <summary>
    /// 拒绝加入
    /// </summary>
    public void NoButton()
    {


        if (inviteQueue.Count == 0)
        {

            if(endLock)
            {
                endLock = false;
                StartCoroutine(EndMoveIEnumerator());
            }


        }
        else
        {
            UpdateInvite();
        }
    }


    void UpdateInvite()
    {

        // Dequeue needs a waiting item; NoButton calls this only when Count > 0.
        InviteData data = inviteQueue.Dequeue();
        messageLable.text = data.nickName + Environment.NewLine + "邀请您加入队伍";
        teamLabel.text = data.teamID.ToString();

    }

     IEnumerator StartMoveIEnumerator()
    {
        // Update starts this only when Count > 0, so an item is present.
        InviteData data = inviteQueue.Dequeue();
        messageLable.text = data.nickName + Environment.NewLine + "邀请您加入队伍";
        teamLabel.text = data.teamID.ToString();

        float time = 0;
        while(time<2)
        {
            time += Time.deltaTime;
            // Lerp from the current position with t = time/2 closes part of the remaining gap each
            // frame; t reaches 1 at 2 seconds, so the panel ends exactly at endPos.
            transform.localPosition = Vector3.Lerp(transform.localPosition, endPos, time / 2f);
            yield return 0;
        }
      



    }

    IEnumerator EndMoveIEnumerator()
    {
        float time = 0;
        while (time < 2)
        {
            time += Time.deltaTime;
            transform.localPosition = Vector3.Lerp(transform.localPosition, startPos, time / 2f);
            yield return 0;
        }
        //收回后才显示下一个邀请
        startLock = true;
        endLock = true;




    }

}
