/*
 * Shows one quest's description, the amount still to go and a done tick in a UI slot. SetQuest
 * must run before Refresh, because Refresh reads the cached quest.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestSlot : MonoBehaviour {

    /// <summary>
    /// Y positions for the description: the Alone value when no amount-to-go text is shown, the
    /// Normal value otherwise.
    /// </summary>
    public float descTextAloneY = -1;
    public float descTextNormalY = -1;
    
    public Text descText, toGoText;
    public Image tikImage;
    public RectTransform descTextTransform;
    int questIndex;
    int typeIndex;

    Quest quest;

    public void SetQuest(int questIndex)
    {
        this.questIndex = questIndex;
        this.quest = QuestManager.Instance[questIndex];
        this.typeIndex = (int)quest.type;

        Refresh();
    }

    public void Refresh()
    {
        string desc = quest.GetDescriptionText();
        string additional = string.Empty;
        // The amount-to-go text appears only for quests that are partly done. The type's format
        // string receives param[0] minus Progress, so a quest at 4 of 10 shows 6.
        if (quest.ProgressPercent < 1f && quest.Progress > 0)
            additional = string.Format("(" + QuestSettings.Instance.toGoText[typeIndex] + ")", (quest.param[0] - quest.Progress));

        if (tikImage != null)
            tikImage.enabled = quest.ProgressPercent >= 1;

        // Without a separate toGoText field, the amount to go is put on a new line under the
        // description.
        if (toGoText == null)
        {
            if (!string.IsNullOrEmpty(additional))
                additional = System.Environment.NewLine + additional;
            descText.text = desc + additional;
            descText.rectTransform.anchoredPosition = new Vector2(descText.rectTransform.anchoredPosition.x, descTextNormalY);
        }
        else
        {
            descText.text = desc;
            toGoText.text = additional;

            if (descTextTransform != null)
            {
                // With a separate field, the description moves to descTextAloneY when there is no
                // amount to go.
                if (string.IsNullOrEmpty(additional))
                {
                    descTextTransform.anchoredPosition = new Vector2(descTextTransform.anchoredPosition.x, descTextAloneY);
                }
                else
                {
                    descTextTransform.anchoredPosition = new Vector2(descTextTransform.anchoredPosition.x, descTextNormalY);
                }
            }
        }

    }

    public bool IsQuestDone()
    {
        return quest.ProgressPercent >= 1f;
    }

    public int GetQuestPoints()
    {
        return quest.xp;
    }

}
