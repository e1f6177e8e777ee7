using PriveLio;
using PriveLio.Quest;
using UnityEngine;

/// <summary>
/// Lists every quest with its title, description, progress and state, one object a quest named
/// by its ID; tapping an achieved quest claims its reward.
/// </summary>
public class QuestSceneHandler : MonoBehaviour, IGameScene
{
    [SerializeField]
    private GameObject list;
    [SerializeField]
    private tk2dTextMesh coinText;

    public void OnEnterScene(object param)
    {
        foreach (Quest quest in QuestManager.Quests)
        {
            GameObject row = new GameObject(quest.ID);
            row.transform.SetParent(list.transform, false);
            row.AddComponent<tk2dUIItem>().OnClickUIItem += OnClickClaim;
            foreach (string child in new[] { "title", "description", "progress", "state" })
            {
                GameObject text = new GameObject(child);
                text.transform.SetParent(row.transform, false);
                text.AddComponent<tk2dTextMesh>();
            }
            ShowQuest(quest);
        }
        RefreshCoinUI();
    }

    public void OnLeaveScene()
    {
    }

    public void RefreshCoinUI()
    {
        coinText.text = Wallet.GetItemCount("coin").ToString();
    }

    private void ShowQuest(Quest quest)
    {
        Transform row = list.transform.Find(quest.ID);
        row.Find("title").GetComponent<tk2dTextMesh>().text = quest.Title;
        row.Find("description").GetComponent<tk2dTextMesh>().text = quest.Description;
        row.Find("progress").GetComponent<tk2dTextMesh>().text = ((MahjongQuest)quest).GetProgress();
        row.Find("state").GetComponent<tk2dTextMesh>().text = quest.State.ToString();
    }

    /// <summary>
    /// Only an achieved quest is claimed; REWARDED pays its reward into the wallet.
    /// </summary>
    private void OnClickClaim(tk2dUIItem item)
    {
        Quest quest = QuestManager.GetQuestWithID(item.name);
        if (quest.State == STATE.ACHIEVED)
        {
            quest.State = STATE.REWARDED;
            Wallet.Save();
            ShowQuest(quest);
            RefreshCoinUI();
        }
    }

    private void OnEscape()
    {
        Scene.Back(null);
    }
}
