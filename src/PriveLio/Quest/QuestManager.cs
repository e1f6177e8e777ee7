using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PriveLio.Quest
{
    /// <summary>
    /// 퀘스트 매니저
    /// </summary>
    public class QuestManager : PriveLio.SingletonMonoBehaviour<QuestManager>
    {
        /// <summary>
        /// 퀘스트
        /// </summary>
        [HideInInspector]
        public GameObject questObj;

        /// <summary>
        /// 달성한 퀘스트 개수
        /// </summary>
        public static int AchievedCount
        {
            get
            {
                int count = 0; 
                for (int i = 0, max = Quests.Count; i < max; i++)
                {
                    if (Quests[i].State == STATE.ACHIEVED)
                        count++;
                }
                return count;
            }
        }

        /// <summary>
        /// 보상 받은 퀘스트 개수
        /// </summary>
        public static int RewardedCount
        {
            get
            {
                int count = 0;
                for (int i = 0, max = Quests.Count; i < max; i++)
                {
                    if (Quests[i].State == STATE.REWARDED)
                        count++;
                }
                return count;
            }
        }
        /// <summary>
        /// 퀘스트 리스트
        /// </summary>
        public static List<Quest> Quests
        {
            get { return Instance.quests; }
        }

        /// <summary>
        /// 퀘스트 등록<br />
        /// - 상태에 따라 추적 시작/초기화
        /// </summary>
        public static void Register(Quest quest)
        {
            Instance._Register(quest);
        }

        /// <summary>
        /// 퀘스트 해제
        /// </summary>
        public static void Unregister(Quest quest)
        {
            Instance._Unregister(quest);
        }

        /// <summary>
        /// ID단위로 퀘스트를 찾아 리턴
        /// </summary>
        public static Quest GetQuestWithID(string id)
        {
            return Instance._GetQuestWithID(id);
        }

        /// <summary>
        /// 퀘스트 등록<br />
        /// - 상태에 따라 추적 시작/초기화
        /// </summary>
        public void _Register(Quest quest)
        {
            if (quests.Contains(quest) == false)
            {
                quest.OnChangeState += OnChangeState;
                if (quest.State == STATE.NONE)
                    quest.BeginTracking();
                quests.Add(quest);
            }
        }
        /// <summary>
        /// 퀘스트 해제
        /// </summary>
        public void _Unregister(Quest quest)
        {
            if (quests.Contains(quest) == true)
            {
                quest.OnChangeState -= OnChangeState;
                if (quest.State == STATE.NONE)
                    quest.EndTracking();
                quests.Remove(quest);
            }
        }
        public static System.Func<Quest, IEnumerator> OnAchievedQuest;

		public void ResetQuest()
		{
			if (questObj != null)
			{
				DestroyImmediate(questObj);
			}

			questObj = new GameObject("Quest");
			questObj.transform.parent = this.transform;
		}

        /// <summary>
        /// 퀘스트의 상태가 변화될 때 호출<br />
        /// - ACHIEVED(완료): 퀘스트 추적 종료(이벤트 제거), 배너 노출 큐에 추가
        /// - REWARDED(보상 획득): 보상 획득
        /// </summary>
        void OnChangeState(Quest quest, STATE state)
        {
            switch (state)
            {
                case STATE.ACHIEVED:
                    quest.EndTracking();
                    ShowNotifiactionBanner(quest);
                    break;

                case STATE.REWARDED:
                    GainRewardItem(quest);
                    break;
            }
        }
        Quest _GetQuestWithID(string id)
        {
            return quests.Find(a => a.ID.Equals(id));
        }

        /// <summary>
        /// 배너 노출 큐에 추가
        /// </summary>
        void ShowNotifiactionBanner(Quest quest)
        {
            displayQueue.Enqueue(quest);
            if (isDisplayingBanner == false)
                StartCoroutine(coShowNotifiactionBanner());
        }

        private bool isDisplayingBanner = false;
        /// <summary>
        /// 배너 노출 큐<br />
        /// - 배너 노출 큐에 퀘스트가 있는 경우 차례대로 통지 배너 출력<br />
        /// 배너 출력 완료되면 다음 퀘스트 통지 배너 출력
        /// </summary>
        IEnumerator coShowNotifiactionBanner()
        {
            isDisplayingBanner = true;
            while (displayQueue.Count > 0)
            {
                Quest quest = displayQueue.Dequeue() as Quest;
                if (OnAchievedQuest != null)
                    yield return StartCoroutine(OnAchievedQuest(quest));
            }
            isDisplayingBanner = false;
        }

        /// <summary>
        /// 보상 획득
        /// </summary>
        void GainRewardItem(Quest quest)
        {
            Wallet.Gain(quest.RewardItemName, quest.RewardCount, null);
        }

        /// <summary>
        /// 퀘스트 리스트
        /// </summary>
        List<Quest> quests = new List<Quest>();
        /// <summary>
        /// 통지 배너 큐
        /// </summary>
        Queue displayQueue = new Queue();
    }
}
