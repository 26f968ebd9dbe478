/*
 * Writes a seat's player data into its text meshes and toggles its turn mark. Room members and
 * history entries both go through Init, which stores the chair that UpdateRoundInfo compares with
 * the current turn. ResetInfo clears the texts and unsets that chair.
 */
using UnityEngine;
using DominoProto;
using ClientProto;

namespace PointGame
{
    /// <summary>
    /// A seat's player info on its texts: chair, chips, counts, status and settle result.
    /// </summary>
    internal sealed class Point3DPlayerInfo : MonoBehaviour
    {
        [SerializeField]
        private TextMesh m_ChairText;
        [SerializeField]
        private TextMesh m_ChipsText;
        [SerializeField]
        private TextMesh m_CountText;
        [SerializeField]
        private TextMesh m_StatusText;
        [SerializeField]
        private TextMesh m_SettleText;
        [Header("Turn mark")]
        [SerializeField]
        private GameObject m_SelectGo;

        /// <summary>
        /// -1 marks an unseated view; UpdateRoundInfo checks for it, so an empty seat never shows
        /// the turn mark, even when curChair is also -1.
        /// </summary>
        private int _chair = -1;
        internal bool _isCardOnTable;

        internal void Init(int _chairId)
        {
            _chair = _chairId;
            m_ChairText.text = _chairId.ToString();
        }

        internal void ResetIndex()
        {
            // Only the rank text is cleared; chair, chips and status keep their values.
            m_CountText.text = string.Empty;
        }

        internal void ResetInfo()
        {
            _chair = -1;
            m_ChairText.text = string.Empty;
            m_ChipsText.text = string.Empty;
            m_CountText.text = string.Empty;
            m_StatusText.text = string.Empty;
            m_SettleText.text = string.Empty;
        }

        internal void ResetView()
        {
            ResetInfo();
            // ResetView also hides the turn mark, which ResetInfo leaves as it is.
            DisableSelect();
        }

        internal void DestroyBeforeStartGame()
        {
            Destroy(gameObject);
        }

        internal void DisableSelect()
        {
            m_SelectGo.SetActive(false);
        }

        internal void UpdateRoundInfo(RoundInfo _info)
        {
            m_SelectGo.SetActive(_chair >= 0 && _info.curChair == _chair);
        }

        internal Vector3 GetDealerPosition()
        {
            return transform.position;
        }

        internal void SetIfCardOnTable(bool _onTable)
        {
            _isCardOnTable = _onTable;
        }

        internal void SetChairIDValue(long _chips)
        {
            m_ChipsText.text = _chips.ToString();
        }

        internal void ApplyRoomMember(RoomMember m)
        {
            Init(m.chair);
            SetChairIDValue(m.jetton);
        }

        internal void ApplyHistoryInfo(hisMemberInfo m)
        {
            Init(m.iChairId);
            // The int is cast to the enum, so 1 shows as enTPBetState_FOLD; a value with no member
            // prints as its number.
            m_StatusText.text = ((BetState)m.betState).ToString();
        }

        internal void SetCounts(int _rank, int _count)
        {
            // Rank 2 of 5 reads "2/5".
            m_CountText.text = _rank + "/" + _count;
        }

        internal void UpdatePlayerStatus(ChairStatus _status)
        {
            m_StatusText.text = _status.ToString();
        }

        internal void ShowSettleResult(long _chips, long _potValue, long _winValue)
        {
            SetChairIDValue(_chips);
            // The format signs nonzero values: 150 shows "+150", -30 shows "-30" and zero shows
            // "0".
            m_SettleText.text = _winValue.ToString("+0;-0;0");
        }
    }
}
