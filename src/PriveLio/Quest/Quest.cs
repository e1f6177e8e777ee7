using UnityEngine;

namespace PriveLio.Quest
{
    /// <summary>
    /// [Abstract Class] 퀘스트
    /// </summary>
    public abstract class Quest : MonoBehaviour
    {
        public const string SAVE_KEY_PREFIX = "BM_QUEST_";

        public abstract int GroupIndex
        {
            get;
        }

        public abstract int Index
        {
            get;
        }

        /// <summary>
        /// 타이틀
        /// </summary>
        public abstract string Title
        {
            get;
        }

        /// <summary>
        /// 설명
        /// </summary>
        public abstract string Description
        {
            get;
        }
        
        /// <summary>
        /// 보상 아이템 종류
        /// </summary>
        public abstract string RewardItemName
        {
            get;
        }

        /// <summary>
        /// 보상 아이템 개수
        /// </summary>
        public abstract int RewardCount
        {
            get;
        }

        /// <summary>
        /// 퀘스트 아이디
        /// </summary>
        public abstract string ID
        {
            get;
        }

        /// <summary>
        /// 완료 여부 확인하기 위한 key값
        /// </summary>
        public string Key
        {
            get { return SAVE_KEY_PREFIX + ID; }
        }

        /// <summary>
        /// 퀘스트 완료 여부
        /// </summary>
        public STATE State
        {
            get
            {
                return (STATE)PlayerPrefs.GetInt(Key, (int)STATE.NONE);
            }
            set
            {
                if (value > State)
                {
                    PlayerPrefs.SetInt(Key, (int)value);
                    PlayerPrefs.Save();

                    if (OnChangeState != null)
                        OnChangeState(this, value);
                }
            }
        }

        public event System.Action<Quest, STATE> OnChangeState;

        protected virtual bool IsAchieved
        { get { return false; } }

        private void OnEnable()
        {
            if (State == STATE.NONE && IsAchieved)
            {
                PlayerPrefs.SetInt(Key, (int)STATE.ACHIEVED);
                PlayerPrefs.Save();
            }
            QuestManager.Register(this);
        }


        /// <summary>
        /// 퀘스트 추적 시작 기능<br />
        /// - 이벤트 등록 및 구독
        /// </summary>
        public abstract void BeginTracking();

        /// <summary>
        /// 퀘스트 추적 종료 기능<br />
        /// - 이벤트 제거
        /// </summary>
        public abstract void EndTracking();
    }
}
