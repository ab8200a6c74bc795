/*
 * Shows one queued message at a time in a box that slides between two transforms. A coroutine
 * started in Start checks for a message every checkMessageFrequency seconds, while touch is
 * enabled, no message is showing and the narrative panel is closed. It reads either the
 * achievement queue or the task manager's queue, depending on messageBoxType. A non-empty id runs
 * ShowMessage to completion before the next check, so messages never overlap.
 */
using System.Collections;
using System.Text;
using UnityEngine;

public class LeftMessageBox : MonoBehaviour
{
    public enum LEFT_MESSAGE_BOX_TYPE
    {
        ACHIEVEMENT,
        TASKS
    }

    public LEFT_MESSAGE_BOX_TYPE messageBoxType;

    public TransformLerpAnimation messageBoxTransfromLerpAnimation;
    public Transform hiddeLocation;
    public Transform showLocation;
    public TextMesh textMesh;

    private string currentMessageId;
    private bool showingMessage;
    private StringBuilder messageStringBuilder;

    public float checkMessageFrequency = 0.5f;
    public float moveDuration = 1.0f;

    private readonly string achievementCompleteMessage = "ACHIEVEMENT_COMPLETED";
    private readonly string taskCompleteMessage = "TASKT_COMPLETED";
    private readonly string taskNewMessage = "TASKT_NEW";

    private readonly char[] delimiterChars = { '#' };

    private void Start()
    {
        messageStringBuilder = new StringBuilder();
        showingMessage = false;
        StartCoroutine("CheckForNewMessages");
    }

    private IEnumerator ShowMessage(string id)
    {
        showingMessage = true;
        // Empties the shared builder so text from the previous message is not carried over.
        messageStringBuilder.Remove(0, messageStringBuilder.Length);
        switch (messageBoxType)
        {
            case LEFT_MESSAGE_BOX_TYPE.ACHIEVEMENT:
                messageStringBuilder.Append(Language.T(id + "_TITLE")).Append("\n").Append(Language.T(achievementCompleteMessage));
                break;
            case LEFT_MESSAGE_BOX_TYPE.TASKS:
                // Task ids are a kind and a task name joined by '#'. For example, "NEW#X" gives
                // tokens NEW and X and the text Language.T("X_TASK"), a line break, then
                // Language.T("TASKT_NEW"). A first token other than NEW or COMPLETED leaves the
                // text empty while the box still moves.
                string[] tokens = id.Split(delimiterChars);
                if (tokens[0] == "NEW")
                {
                    messageStringBuilder.Append(Language.T(tokens[1] + "_TASK")).Append("\n").Append(Language.T(taskNewMessage));
                }
                if (tokens[0] == "COMPLETED")
                {
                    messageStringBuilder.Append(Language.T(tokens[1] + "_TASK")).Append("\n").Append(Language.T(taskCompleteMessage));
                }
                break;
        }
        textMesh.text = messageStringBuilder.ToString();
        messageBoxTransfromLerpAnimation.Lerp(showLocation, moveDuration);
        // The box starts moving back 4 seconds after the show move starts. After one more second
        // showingMessage clears, and the default 0.5 second check interval follows, so successive
        // messages start at least 5.5 seconds apart.
        yield return new WaitForSeconds(4.0f);
        messageBoxTransfromLerpAnimation.Lerp(hiddeLocation, moveDuration);
        yield return new WaitForSeconds(1.0f);
        showingMessage = false;
    }

    private IEnumerator CheckForNewMessages()
    {
        while (true)
        {
            if (Engine.IsTouchEnabled() && !showingMessage && !Brisatec.UI.NarrativeMenu.IsPanelOpen)
            {
                switch (messageBoxType)
                {
                    case LEFT_MESSAGE_BOX_TYPE.ACHIEVEMENT:
                        currentMessageId = WELVEREX_AchievementManager.GetAchievementMessageFromQueue();
                        break;
                    case LEFT_MESSAGE_BOX_TYPE.TASKS:
                        currentMessageId = Engine.GetTaskManager().GetTaskMessageFromQueue();
                        break;
                }
                if (!string.IsNullOrEmpty(currentMessageId))
                {
                    yield return StartCoroutine(ShowMessage(currentMessageId));
                }
            }
            yield return new WaitForSeconds(checkMessageFrequency);
        }
    }
}
