/*
 * Drives a 3D table view in Unity: it binds the card, seat-info and chip objects placed in the
 * inspector to the seats that are open for a table size, then moves cards, chip stacks and a
 * dealer marker when game logic calls it. Nearly every entry point takes a server chair number and
 * passes it through ConvertChair2Index, which rejects out-of-range chairs and swaps in the local
 * slot from _chair2ItemMap, so Init or InitSeats must run first to size those arrays. Chip moves
 * first end running stack sends with CloseChip or RecoverTableChips, and DOTween-driven callbacks
 * credit amounts only once the chips arrive. Cards returning to the middle take their place from
 * the shared _midCardIndexLst order, and CalcChipHeap turns an amount into up to three stacks of
 * chip meshes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using DominoProto;
using ClientProto;
using DG.Tweening;

namespace PointGame
{
    sealed class Point3DController : MonoBehaviour
    {
        /// <summary>
        /// Pairs a seat's own stack (SeatChips) with the stack it has put in front of it
        /// (SentChips). Because this is a struct, the code writes through _playerChips[i] directly;
        /// assignments made to a local copy would be lost.
        /// </summary>
        private struct PlayerChipPair
        {
            public Point3DChips SentChips;
            public Point3DChips SeatChips;

            /// <summary>
            /// Both fields must already be assigned, as Init and InitSeats do, before this hands
            /// each stack the controller.
            /// </summary>
            public void Init(Point3DController p)
            {
                SeatChips.Init(p);
                SentChips.Init(p);
            }
        }

        /// <summary>
        /// Per-slot inspector arrays: m_CardItems, m_PlayerInfoItems, m_PlayerChipsItems and
        /// m_SendChipsItems are read with the same physical slot index, so their orders must match.
        /// </summary>
        [SerializeField]
        private Point3DCard[] m_CardItems;
        [SerializeField]
        private Transform m_MidCardTF;
        [SerializeField]
        private Point3DChips[] m_PlayerChipsItems;
        [SerializeField]
        private Point3DChips[] m_SendChipsItems;
        /// <summary>
        /// Init binds every pool item into _tableChips, but pool calls accept only indices 0 to 2.
        /// </summary>
        [SerializeField]
        private Point3DChips[] m_PoolChipsItems;
        [Header("Chair")]
        [SerializeField]
        private Point3DPlayerInfo[] m_PlayerInfoItems;
        /// <summary>
        /// Indexed by GetCardMeshFromCode.
        /// </summary>
        [Header("Card")]
        [SerializeField]
        private Mesh[] m_CardMesh = new Mesh[1];
        /// <summary>
        /// Indexed in step with _CHIPS_FIXED_VALUE_: entry j draws the chip worth
        /// _CHIPS_FIXED_VALUE_[j], so it needs an entry for each denomination CalcChipHeap can
        /// pick.
        /// </summary>
        [Header("Chips")]
        [SerializeField]
        private Mesh[] m_ChipsMesh = new Mesh[1];
        [Header("Text In Table")]
        [SerializeField]
        private TextMesh m_TableChipPoolCountText;
        [Header("D in table")]
        [SerializeField]
        private GameObject m_DGo;
        /// <summary>
        /// Decorative middle cards; only the first _curFakeCardInMidMaxCount are used, and they
        /// turn on and off in index order.
        /// </summary>
        [SerializeField]
        private GameObject[] m_FakeCardInMid;
        [Header("Card point in table")]
        [SerializeField]
        private Material m_RedMaterial;
        [SerializeField]
        private Material m_GreenMaterial;



        /// <summary>
        /// Seat-indexed views filled by Init or InitSeats; the index is the compact seat number
        /// (open slots numbered in order), not the inspector slot.
        /// </summary>
        private Point3DCard[] _playerCardByChairId;
        private PlayerChipPair[] _playerChips;
        private Point3DChips[] _tableChips;
        private Point3DPlayerInfo[] _playerInfo;
        /// <summary>
        /// Per-seat step passed to ShowCardToBe as an offset: with 4 seats the offsets are 0, 0.25,
        /// 0.5 and 0.75, and the total is 1.0.
        /// </summary>
        float _CARD_INTERVALS_ = 0.25f;
        /// <summary>
        /// Order of seats whose cards sit in the middle; a seat's position here is its slot in the
        /// middle pile, and removing a seat moves every later seat down one slot.
        /// </summary>
        List<int> _midCardIndexLst = new List<int>();
        /// <summary>
        /// Count of fake middle cards active now, and the cap Init sets at four per seat.
        /// </summary>
        int _curFakeCardInMidShowCount;
        int _curFakeCardInMidMaxCount;
        /// <summary>
        /// Local slot of the last dealer-marker target, set even while the move is still animating.
        /// </summary>
        int _curDealerIndex;
        int _tableMaxCapacity;
        /// <summary>
        /// Maps a chair number to a local slot: identity after Init, rotated by
        /// RebuildChairMapFromSeat.
        /// </summary>
        int[] _chair2ItemMap;
        /// <summary>
        /// Running dealer-marker move, kept so a newer move can kill it first.
        /// </summary>
        Tweener _dealerFlyTw;

        /// <summary>
        /// Chip denominations in an ascending 1-2-5 series; CalcChipHeap walks them by index and
        /// m_ChipsMesh matches them index for index.
        /// </summary>
        internal long[] _CHIPS_FIXED_VALUE_ = { 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000, 2000000, 5000000, 10000000, 20000000, 50000000, 100000000, 200000000, 500000000, 1000000000, 2000000000, 5000000000, 10000000000, 20000000000, 50000000000 };
        /// <summary>
        /// Caps of the three stacks CalcChipHeap can fill, smallest first; the array's length of 3
        /// is also passed to GetMaxHeapCount.
        /// </summary>
        internal long[] _CHIPS_HEAP_CLIP_ = { 100000, 100000000, 100000000000 };

        /// <summary>
        /// Color code 9 maps to the red material; any other value maps to green.
        /// </summary>
        internal Material GetPointMaterial(int color)
        {
            if (color == 9)
                return m_RedMaterial;
            return m_GreenMaterial;
        }


        /// <summary>
        /// Later seats in the list shift down, so their next GetMidCardIndex returns one less.
        /// </summary>
        void RemoveInMidList(int p)
        {
            if (_midCardIndexLst.Contains(p))
                _midCardIndexLst.Remove(p);
        }
        /// <summary>
        /// Checks the chair against the current capacity and rewrites it in place with the mapped
        /// slot. On false the argument is left unchanged; before Init the capacity is 0, so every
        /// chair fails. Callers that still need the raw chair copy it first.
        /// </summary>
        bool ConvertChair2Index(ref int _chair)
        {
            if (_chair < 0 || _chair >= _tableMaxCapacity)
            {
                return false;
            }

            _chair = _chair2ItemMap[_chair];
            return true;
        }
        /// <summary>
        /// Walks local seats directly, without mapping. Each seat is first given a middle slot
        /// (added if absent), then handed to HandOverCardInTable; seats whose item reports true
        /// leave the middle order, which moves later seats' slots down for the rest of the loop.
        /// </summary>
        internal void ResolveArrivedCards()
        {
            for (int i = 0; i < _playerCardByChairId.Length; i++)
            {
                int index = GetMidCardIndex(i);
                if (_playerCardByChairId[i].HandOverCardInTable(index, m_MidCardTF.position))
                {
                    RemoveInMidList(i);
                }
            }
        }
        /// <summary>
        /// Takes a slot index that is already mapped. It ends any send still running on both of the
        /// seat's stacks, so a new amount doesn't start on top of an old animation.
        /// </summary>
        void CloseChip(int _chair)
        {
            _playerChips[_chair].SeatChips.BeSendedEnd();
            _playerChips[_chair].SentChips.BeSendedEnd();
        }
        /// <summary>
        /// Resets the seat's cards across the new card count before ShowToMePart shows them; a null
        /// _cards throws on Length.
        /// </summary>
        internal void DealSeatCards(int _chair, int[] _cards, bool _IsHandCards = false)
        {
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            _playerCardByChairId[_chair].ResetCards(0, _cards.Length, false);
            _playerCardByChairId[_chair].ShowToMePart(_cards, _IsHandCards);
        }
        /// <summary>
        /// Maps a two-digit code to a mesh laid out in rows: row c (the tens digit) holds 7 - c
        /// entries and starts after all earlier rows, and the units digit minus c picks the column.
        /// Example: 23 gives 7 + 6 = 13 for rows 0 and 1, plus 3 - 2 = 1, so mesh 14; 0 gives 0 and
        /// 66 gives 27. A negative result is clamped to 0.
        /// </summary>
        internal Mesh GetCardMeshFromCode(int _card)
        {
            int _index = 0;
            int _color = _card / 10;
            for (int i = 0; i < _color; i++)
            {
                _index += 7 - i;
            }
            _index += _card % 10 - _color;
            _index = Mathf.Clamp(_index, 0, m_CardMesh.Length);
            return m_CardMesh[_index];
        }

        /// <summary>
        /// Sends every seat's cards back to the middle at its slot from GetMidCardIndex, which also
        /// enrolls any seat not yet in the order. Does nothing before the seat arrays exist.
        /// </summary>
        internal void RefreshCardPositions(bool _showAction)
        {
            if (_playerCardByChairId != null)
            {
                int _index = 0;
                for (int i = 0; i < _playerCardByChairId.Length; i++)
                {
                    _index = GetMidCardIndex(i);
                    _playerCardByChairId[i].ShowCardOver(_index, m_MidCardTF.position, _showAction);
                }
            }
        }

        /// <summary>
        /// Gathers every seat's bet stack into one pool; an invalid pool index does nothing.
        /// </summary>
        internal void DispatchPoolChipsNow(int _pool, long _chips, bool _isAction, Action _onPaid)
        {
            if (!IsPoolIndexValid(_pool))
            {
                return;
            }
            // Ends every running pool and seat send before the new ones start.
            RecoverTableChips();
            // Shared by every callback below: the first seat whose stack reports chips credits the
            // whole _chips to the pool and fires _onPaid, and later arrivals do nothing. If no
            // callback reports chips, the pool isn't credited and _onPaid isn't called.
            bool _isPaid = false;
            for (int i = 0; i < _playerChips.Length; i++)
            {
                _playerChips[i].SentChips.SendChipsTo(_isAction, _tableChips[_pool].GetMaxHeapCount(_CHIPS_HEAP_CLIP_.Length),
                    (_hadChips) =>
                    {
                        if (_hadChips && !_isPaid)
                        {
                            _tableChips[_pool].AddChips(_chips);
                            _isPaid = true;
                            if (_onPaid != null)
                            {
                                _onPaid();
                            }
                        }
                    });
            }
        }
        /// <summary>
        /// Kill(false) stops the old tween without completing it, so its OnComplete never places
        /// the marker at the old target. With _isAction the marker flies for 0.5 seconds and is
        /// snapped to the exact spot at the end; otherwise it jumps there at once.
        /// </summary>
        internal void MoveDealerButton(int _chair, bool _isAction)
        {
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            if (m_DGo == null)
            {
                return;
            }
            if (_dealerFlyTw != null)
            {
                _dealerFlyTw.Kill(false);
            }
            Vector3 _pos = _playerInfo[_chair].GetDealerPosition();
            if (_isAction)
            {
                _dealerFlyTw = m_DGo.transform.DOMove(_pos, 0.5f, false).OnComplete(() =>
                {
                    PlaceDealerButton(_pos);
                    _dealerFlyTw = null;
                });
            }
            else
            {
                PlaceDealerButton(_pos);
            }
            _curDealerIndex = _chair;
        }
        /// <summary>
        /// Only 0, 1 and 2 pass.
        /// </summary>
        bool IsPoolIndexValid(int _index)
        {

            if (_index < 0 || _index >= 3)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Sends an empty request, serialized with JsonUtility, as a game message with sub-command
        /// 16, tagged with the current game id.
        /// </summary>
        internal void SendShowLastCard()
        {
            DominoProto.CS_SUBS_SHOW_LAST_CARD _data = new DominoProto.CS_SUBS_SHOW_LAST_CARD();
            string _cmd = JsonUtility.ToJson(_data);
            GameNetwork.SendCmd(CommandType.CMD_GAME_MESSAGE, RootForPointGame.GetInstance().mGameID, 16, _cmd);
        }
        /// <summary>
        /// Optionally returns cards to the middle, clears the bet stacks and marks every seat as
        /// having no card on the table; seat stacks keep their chips.
        /// </summary>
        internal void ResetTable(bool _resetCards = true)
        {
            if (_resetCards)
            {
                RefreshCardPositions(false);
            }
            ClearAllBetChips();
            for (int i = 0; i < _playerInfo.Length; i++)
            {
                _playerInfo[i].SetIfCardOnTable(false);
            }
        }
        /// <summary>
        /// Returns the seat's position in the middle order and appends the seat when it is absent.
        /// Example: with order [2, 0], seat 0 returns 1, and seat 5 is appended and returns 2.
        /// </summary>
        int GetMidCardIndex(int _chair)
        {
            int _index = _midCardIndexLst.IndexOf(_chair);
            if (_index == -1)
            {
                _index = _midCardIndexLst.Count;
                _midCardIndexLst.Add(_chair);
            }
            return _index;
        }
        /// <summary>
        /// ALLIN, BET and RAISE share one chip kind; any state not listed falls back to BIG_BLIND.
        /// </summary>
        ChipKind GetPointChipsAnimState(BetState _type)
        {
            ChipKind _state = ChipKind.BIG_BLIND;
            switch (_type)
            {
                case BetState.enTPBetState_ALLIN:
                case BetState.enTPBetState_BET:
                case BetState.enTPBetState_RAISE:
                    {
                        _state = ChipKind.RIASE;
                    }
                    break;
                case BetState.enTPBetState_BIGBLIND:
                    {
                        _state = ChipKind.BIG_BLIND;
                    }
                    break;
                case BetState.enTPBetState_SMALLBLIND:
                    {
                        _state = ChipKind.MIN_BLIND;
                    }
                    break;
                case BetState.enTPBetState_CHECK:
                    {
                        _state = ChipKind.CHECK;
                    }
                    break;
                case BetState.enTPBetState_CALL:
                    {
                        _state = ChipKind.CALL;
                    }
                    break;
                case BetState.enTPBetState_FOLD:
                    {
                        _state = ChipKind.FOLD;
                    }
                    break;
            }
            return _state;
        }
        /// <summary>
        /// Hides every active fake card, since the cap covers all of them, and disables each seat's
        /// cards.
        /// </summary>
        internal void ResetFakeCards()
        {
            HideFakeCards(_curFakeCardInMidMaxCount);
            for (int i = 0; i < _playerCardByChairId.Length; i++)
            {
                _playerCardByChairId[i].SetDisable();
            }
        }
        internal void DealHandCards(int _chair, int[] _card, int _length)
        {
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            _playerCardByChairId[_chair].DealCardForOne(_card, _length);
        }
        /// <summary>
        /// Ends running sends on every pool and then on every seat; the heaps are left as they are.
        /// </summary>
        private void RecoverTableChips()
        {
            for (int i = 0; i < _tableChips.Length; i++)
            {
                _tableChips[i].BeSendedEnd();
            }
            for (int i = 0; i < _playerChips.Length; i++)
            {
                CloseChip(i);
            }
        }
        /// <summary>
        /// Empties both stacks of every seat without touching the pools.
        /// </summary>
        internal void ResetSeatChipsViews()
        {
            for (int i = 0; i < _tableMaxCapacity; i++)
            {
                _playerChips[i].SeatChips.ClearHeap();
                _playerChips[i].SentChips.ClearHeap();
            }
        }
        /// <summary>
        /// Rotates the map so chair 0 points at _startChair and the others follow in order,
        /// wrapping around. Example with capacity 5 and _startChair 2: the map becomes [2, 3, 4, 0,
        /// 1], so chair 3 shows at slot 0, and the log reads "2 - 3 - 4 - 0 - 1 - ". _startChair
        /// must lie between 0 and the capacity.
        /// </summary>
        internal void RebuildChairMapFromSeat(int _startChair)
        {
            int _count = 0;
            for (int i = _startChair; i < _tableMaxCapacity; i++)
            {
                _chair2ItemMap[_count] = i;
                _count++;
            }
            for (int i = 0; i < _startChair; i++)
            {
                _chair2ItemMap[_count] = i;
                _count++;
            }
            string _temp = string.Empty;
            for (int i = 0; i < _chair2ItemMap.Length; i++)
            {
                _temp += _chair2ItemMap[i].ToString() + " - ";
            }
            Debug.Log(_temp);
        }
        internal void DealCardsToSeatsFull(int[] _chair, int[] _index, int _appointIndex, int _randomCount, int _appointCount, bool _isSelf)
        {
            if (_chair == null)
            {
                return;
            }
            // Compares raw chairs with the local player's game chair before each one is mapped;
            // once true, the flag stays true.
            bool _hasSelf = false;
            for (int i = 0; i < _chair.Length; i++)
            {
                if (!_hasSelf)
                {
                    _hasSelf = _chair[i] == LMMonoSingleton<LobbyManager>.GetInstance().GetSelfGameChair();
                }
                // Maps each chair in the caller's array in place; an invalid chair falls back to
                // slot 0 rather than being skipped.
                if (!ConvertChair2Index(ref _chair[i]))
                {
                    _chair[i] = 0;
                }
            }

            int _count = _chair.Length;
            float _offset = 0;
            // Fixed cards are split evenly, rounded up: 5 fixed cards over 2 seats give 3 each.
            // Each seat shows its share from _appointIndex, and the random pass then starts 3
            // later with 3 fewer cards.
            if (_appointCount > 0)
            {
                int _divideRet = Mathf.CeilToInt((float)_appointCount / _chair.Length);
                for (int i = 0; i < _count; i++)
                {
                    _playerCardByChairId[_chair[i]].ShowCardToBe(_isSelf, _appointIndex, _divideRet, false, 0, 0, false, false);
                }
                _appointIndex += _divideRet;
                _randomCount -= _divideRet;
            }
            if (_randomCount > 0)
            {
                // Random cards use offsets: seat i gets 0.25 * i, and every seat gets the total,
                // 0.25 times the seat count. The seventh argument is true only for the item in
                // inspector slot 0, and only when new card indices were passed.
                float _totalOffset = _CARD_INTERVALS_ * _chair.Length;
                for (int i = 0; i < _chair.Length; i++)
                {
                    _offset = _CARD_INTERVALS_ * i;
                    _playerCardByChairId[_chair[i]].ShowCardToBe(_isSelf, _appointIndex, _randomCount, true, _offset, _totalOffset, _playerCardByChairId[_chair[i]] == m_CardItems[0] && _index != null && _index.Length > 0, _hasSelf);
                }
            }
            // Dealt seats leave the middle order.
            for (int i = 0; i < _chair.Length; i++)
            {
                RemoveInMidList(_chair[i]);
            }
            // Inspector slot 0 receives the new card indices, whichever seats were dealt.
            if (_index != null)
            {
                m_CardItems[0].ShowMeGetNewCard(_index);
            }
        }
        internal void SetSeatChipsByBet(BetState _state, int _chair, long _chips)
        {
            SetSeatChips(GetPointChipsAnimState(_state), _chair, _chips);
        }
        /// <summary>
        /// Takes a raw chair. It stops the seat's sends, then sets the bet stack to _chips with the
        /// given chip kind.
        /// </summary>
        internal void SetSeatChips(ChipKind _state, int _chair, long _chips)
        {
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            CloseChip(_chair);
            _playerChips[_chair].SentChips.BeGetChipsFromPool(_state, _chips);
        }
        /// <summary>
        /// Rebuilds the seat bindings for a table size. Unlike Init it has no run-once guard, and
        /// it also sets each card item's index, resets each info view and sets both stacks to
        /// maximum scale. Pools and the fake-card cap keep the values Init set.
        /// </summary>
        internal void InitSeats(int _tableCount)
        {
            // The capacity must be 0 to 7; anything else, or missing card items, leaves all state
            // unchanged.
            if (_tableCount < 0 || _tableCount > 7)
            {
                return;
            }
            if (m_CardItems == null)
            {
                return;
            }
            _tableMaxCapacity = _tableCount;
            _playerInfo = new Point3DPlayerInfo[_tableMaxCapacity];
            _playerCardByChairId = new Point3DCard[_tableMaxCapacity];
            _chair2ItemMap = new int[_tableMaxCapacity];
            _playerChips = new PlayerChipPair[_tableMaxCapacity];

            int _count = 0;
            for (int i = 0; i < m_CardItems.Length; i++)
            {
                // mSeatOpenSet is indexed by table size, then inspector slot, and open slots are
                // numbered in order: if slots 0, 2 and 5 are open, they become seats 0, 1 and 2.
                if (RootForPointGame.mSeatOpenSet[_tableCount, i] == 1)
                {
                    _playerCardByChairId[_count] = m_CardItems[i];
                    _playerCardByChairId[_count].Init(_count, this);
                    _playerCardByChairId[_count].SetIndex(_count);
                    _playerCardByChairId[_count].SetDOMoveManager();

                    _chair2ItemMap[_count] = _count;

                    _playerInfo[_count] = m_PlayerInfoItems[i];
                    _playerInfo[_count].ResetView();

                    _playerChips[_count].SeatChips = m_PlayerChipsItems[i];
                    _playerChips[_count].SeatChips.SetMaxScale();
                    _playerChips[_count].SentChips = m_SendChipsItems[i];
                    _playerChips[_count].SentChips.SetMaxScale();
                    _playerChips[_count].Init(this);

                    _count++;
                }
                else
                {
                    // Closed slots are torn down or hidden, so they can't be bound again later.
                    m_CardItems[i].DestroyBeforeStartGame();
                    m_PlayerInfoItems[i].DestroyBeforeStartGame();
                    m_PlayerChipsItems[i].SetHide();
                    m_SendChipsItems[i].SetHide();
                }
            }
            RefreshCardPositions(false);
        }
        /// <summary>
        /// Runs once: a second call returns early because _playerChips is already set. Items are
        /// taken from the inspector arrays in order wherever mSeatOpenSet marks 1. So
        /// m_PlayerInfoItems, m_PlayerChipsItems and m_SendChipsItems must line up with
        /// m_CardItems, and no more than _tableCount flags may be set. Unused items are destroyed
        /// or hidden.
        /// </summary>
        internal void Init(int _tableCount)
        {
            if (_tableCount < 0 || _tableCount > 7)
            {
                return;
            }
            if (m_CardItems == null)
            {
                return;
            }
            if (_playerChips != null)
            {
                return;
            }
            Debug.Log("-----------------init now-------------" + _tableCount + " " + Time.time);
            _tableMaxCapacity = _tableCount;
            // Four fake middle cards per seat: 6 seats allow 24, and fake slots from 24 up are
            // switched off here.
            _curFakeCardInMidMaxCount = _tableMaxCapacity * 4;
            for (int i = _curFakeCardInMidMaxCount; i < m_FakeCardInMid.Length; i++)
            {
                m_FakeCardInMid[i].SetActive(false);
            }
            _playerInfo = new Point3DPlayerInfo[_tableMaxCapacity];
            _playerCardByChairId = new Point3DCard[_tableMaxCapacity];
            _chair2ItemMap = new int[_tableMaxCapacity];
            _playerChips = new PlayerChipPair[_tableMaxCapacity];

            int _count = 0;
            for (int i = 0; i < m_CardItems.Length; i++)
            {
                if (RootForPointGame.mSeatOpenSet[_tableCount, i] == 1)
                {
                    _playerCardByChairId[_count] = m_CardItems[i];
                    _playerCardByChairId[_count].Init(_count, this);
                    _playerCardByChairId[_count].SetDOMoveManager();

                    _chair2ItemMap[_count] = _count;

                    _playerInfo[_count] = m_PlayerInfoItems[i];

                    _playerChips[_count].SeatChips = m_PlayerChipsItems[i];
                    _playerChips[_count].SentChips = m_SendChipsItems[i];
                    _playerChips[_count].Init(this);

                    _count++;
                }
                else
                {
                    m_CardItems[i].DestroyBeforeStartGame();
                    m_PlayerInfoItems[i].DestroyBeforeStartGame();
                    m_PlayerChipsItems[i].SetHide();
                    m_SendChipsItems[i].SetHide();
                }
            }
            // Every pool item is bound, in inspector order.
            _tableChips = new Point3DChips[m_PoolChipsItems.Length];
            for (int i = 0; i < m_PoolChipsItems.Length; i++)
            {
                _tableChips[i] = m_PoolChipsItems[i];
                _tableChips[i].Init(this);
            }
            RefreshCardPositions(false);
        }
        /// <summary>
        /// Turns on every fake card up to the cap but leaves _curFakeCardInMidShowCount unchanged,
        /// so later reveal and hide calls still count from the old value.
        /// </summary>
        internal void ShowAllFakeAndRefresh()
        {
            for (int i = 0; i < _curFakeCardInMidMaxCount; i++)
            {
                m_FakeCardInMid[i].SetActive(true);
            }
            RefreshCardPositions(false);
        }
        /// <summary>
        /// After stopping the seat's sends, it rebuilds the seat stack from the member's jetton and
        /// passes the member to the seat view. A null member or an invalid chair does nothing.
        /// </summary>
        internal void ApplyRoomMemberState(ClientProto.RoomMember m)
        {
            if (m == null)
            {
                return;
            }
            int _chair = m.chair;
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            CloseChip(_chair);
            _playerChips[_chair].SeatChips.ClearHeap();
            _playerChips[_chair].SeatChips.BeGetChipsFromPool(ChipKind.NONE, m.jetton);
            _playerInfo[_chair].ApplyRoomMember(m);
        }
        internal void ResetSeatInfo(int _chair)
        {
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            _playerInfo[_chair].ResetInfo();
        }
        /// <summary>
        /// With positive _chips, the seat stack sends _betValue toward the bet area, and the seat's
        /// value is set and _chips added to the bet stack only on arrival. Otherwise the bet stack
        /// is set straight to _chips with the kind for _state, and the value updates at once.
        /// </summary>
        internal void ApplyBetState(BetState _state, int _chair, long _betValue, long _chips, bool _isAction)
        {
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            CloseChip(_chair);
            if (_chips > 0)
            {
                _playerChips[_chair].SeatChips.SendChipsFromSeat(_betValue, _isAction, _playerChips[_chair].SentChips.GetMaxHeapCount(_CHIPS_HEAP_CLIP_.Length),
                    (_bool) =>
                    {
                        _playerInfo[_chair].SetChairIDValue(_betValue);
                        _playerChips[_chair].SentChips.AddChips(_chips);
                    });
            }
            else
            {
                _playerChips[_chair].SentChips.BeGetChipsFromPool(GetPointChipsAnimState(_state), _chips);
                _playerInfo[_chair].SetChairIDValue(_betValue);
            }
        }
        /// <summary>
        /// SetSeatChips gets the raw chair because it maps the chair itself; _index keeps the raw
        /// chair for the info view's Init, since _chair is mapped just below.
        /// </summary>
        internal void SetSeatChipsAndCards(int _chair, long _chips)
        {
            int _index = _chair;
            SetSeatChips(ChipKind.NONE, _chair, _chips);
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            _playerCardByChairId[_chair].ShowCardOver(GetMidCardIndex(_chair), m_MidCardTF.position, false);
            _playerChips[_chair].SeatChips.ClearHeap();
            _playerInfo[_chair].Init(_index);
            _playerInfo[_chair].ResetIndex();
        }
        /// <summary>
        /// Resets the seat view with the raw chair, empties both stacks and sends the seat's cards
        /// to its middle slot.
        /// </summary>
        internal void ResetSeatAndCards(int _chair)
        {
            int _index = _chair;
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            _playerInfo[_chair].Init(_index);
            _playerChips[_chair].SeatChips.ClearHeap();
            _playerChips[_chair].SentChips.ClearHeap();
            int _midIndex = GetMidCardIndex(_chair);
            _playerCardByChairId[_chair].ShowCardOver(_midIndex, m_MidCardTF.position, false);
        }
        /// <summary>
        /// Pads to nine digits and inserts commas at fixed places: 1234567 becomes 001234567, then
        /// 001,234567, then 001,234,567. The places don't adapt to longer numbers, so ten digits
        /// group as 3, 3 and 4.
        /// </summary>
        internal void ShowPoolCountText(long _chips)
        {
            if (m_TableChipPoolCountText != null)
            {
                StringBuilder _temp = new StringBuilder(_chips.ToString().PadLeft(9, '0'));
                _temp.Insert(3, ',');
                _temp.Insert(7, ',');
                m_TableChipPoolCountText.text = _temp.ToString();
            }
        }
        /// <summary>
        /// Stops the pool's send, then sets its stack to _chips.
        /// </summary>
        internal void SetPoolChipsValue(int _tableChip, long _chips)
        {
            if (!IsPoolIndexValid(_tableChip))
            {
                return;
            }
            _tableChips[_tableChip].BeSendedEnd();
            _tableChips[_tableChip].BeGetChipsFromPool(ChipKind.NONE, _chips);
        }
        /// <summary>
        /// Restores a seat from history, view first and then cards. With no hand cards, or betState
        /// 1, the seat's cards go to the middle; otherwise all its hand cards are dealt to it.
        /// </summary>
        internal void ApplyMemberInfo(DominoProto.hisMemberInfo m)
        {
            if (m == null)
            {
                return;
            }

            int _chair = m.iChairId;
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            _playerInfo[_chair].ApplyHistoryInfo(m);
            if (m.handCards == null || m.handCards.Length == 0 || m.betState == 1)
            {
                _playerCardByChairId[_chair].ShowCardOver(GetMidCardIndex(_chair), m_MidCardTF.position, false);
            }
            else
            {
                _playerCardByChairId[_chair].DealCardForOne(m.handCards, m.handCards.Length);
            }
        }
        /// <summary>
        /// Clears the bet stacks first, which also stops every send, then flies each pool to the
        /// winner.
        /// </summary>
        internal void DispatchTableWinChips(int _chair, long _potValue, long _betValue, long _winValue, bool _isAction)
        {
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            ClearAllBetChips();
            // Every pool stack flies to the seat, and the first to land credits it.
            bool _isPaid = false;
            // The callback ignores its arrival flag, unlike DispatchPoolChipsNow, so any callback
            // counts. The seat receives _betValue, not _potValue, and the pool text is reset to
            // zero.
            for (int i = 0; i < _tableChips.Length; i++)
            {
                _tableChips[i].SendChipsTo(_isAction, _playerChips[_chair].SeatChips.GetMaxHeapCount(_CHIPS_HEAP_CLIP_.Length),
                    (_bool) =>
                    {
                        if (_isPaid)
                        {
                            return;
                        }
                        _isPaid = true;
                        _playerChips[_chair].SeatChips.AddChips(_betValue);
                        _playerInfo[_chair].ShowSettleResult(_betValue, _potValue, _winValue);
                        ShowPoolCountText(0);
                    });
            }
        }
        /// <summary>
        /// Needs the seats bound, since _playerInfo is null before Init.
        /// </summary>
        internal void RefreshAllPlayerInfo(RoundInfo _info)
        {
            for (int i = 0; i < _playerInfo.Length; i++)
            {
                _playerInfo[i].UpdateRoundInfo(_info);
            }
        }
        /// <summary>
        /// Shows _count more fake cards past the current count, capped at Init's limit. Example: 3
        /// shown, _count 4, cap 24: cards 3 to 6 turn on and the count becomes 7. A negative _count
        /// lowers the count without hiding anything.
        /// </summary>
        internal void RevealFakeCardsCount(int _count)
        {
            if (m_FakeCardInMid == null)
            {
                return;
            }
            int _temp = _curFakeCardInMidShowCount + _count;
            if (_temp > _curFakeCardInMidMaxCount)
            {
                _temp = _curFakeCardInMidMaxCount;
            }
            int _startIndex = Mathf.Clamp(_curFakeCardInMidShowCount, 0, _curFakeCardInMidMaxCount);
            for (int i = _startIndex; i < _temp; i++)
            {
                if (i >= _curFakeCardInMidMaxCount || i < 0 || i >= m_FakeCardInMid.Length)
                {
                    break;
                }
                m_FakeCardInMid[i].SetActive(true);
            }
            _curFakeCardInMidShowCount = _temp;
        }
        /// <summary>
        /// Hides the top _count active fake cards, highest index first, and floors the count at
        /// zero. Example: 7 shown, _count 3: cards 6, 5 and 4 turn off and 4 remain.
        /// </summary>
        internal void HideFakeCards(int _count)
        {
            if (m_FakeCardInMid == null)
            {
                return;
            }
            int _temp = _curFakeCardInMidShowCount - _count;
            if (_temp < 0)
            {
                _temp = 0;
            }
            for (int i = _curFakeCardInMidShowCount - 1; i >= _temp; i--)
            {
                if (i >= _curFakeCardInMidMaxCount || i < 0 || i >= m_FakeCardInMid.Length)
                {
                    break;
                }
                m_FakeCardInMid[i].SetActive(false);
            }
            _curFakeCardInMidShowCount = _temp;
        }
        /// <summary>
        /// Stops every send, then empties each seat's bet stack; seat stacks and pool stacks keep
        /// their heaps.
        /// </summary>
        internal void ClearAllBetChips()
        {
            RecoverTableChips();
            for (int i = 0; i < _playerChips.Length; i++)
            {
                _playerChips[i].SentChips.ClearHeap();
            }
        }
        /// <summary>
        /// Passes the flags through to SetWinnerCardMaterial for one card of the mapped seat.
        /// </summary>
        internal void ShowSeatCardFacesOptional(int _chair, int _cardIndex, bool _bool = false, bool _showToPos_Index = false, bool _addFrontIndex = false)
        {
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            _playerCardByChairId[_chair].SetWinnerCardMaterial(_cardIndex, _bool, _showToPos_Index, _addFrontIndex);
        }
        /// <summary>
        /// Walks every inspector info item, seated or not.
        /// </summary>
        internal void ResetPlayerInfoViews()
        {
            for (int i = 0; i < m_PlayerInfoItems.Length; i++)
            {
                m_PlayerInfoItems[i].DisableSelect();
            }
        }

        internal void SetSeatInfoCounts(int _chair, int _rank, int _count)
        {
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            _playerInfo[_chair].SetCounts(_rank, _count);
        }
        internal void SetSeatChairStatus(int _chair, DominoProto.ChairStatus _status)
        {
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            _playerInfo[_chair].UpdatePlayerStatus(_status);
        }
        void PlaceDealerButton(Vector3 _pos)
        {
            if (m_DGo != null)
            {
                m_DGo.transform.position = _pos;
            }
        }
        /// <summary>
        /// Splits _value into up to three stacks and fills _outputMeshes with one chip mesh per
        /// chip; the return value is the total chip count across all stacks.
        /// </summary>
        internal int CalcChipHeap(long _value, out long[] _output, out Mesh[][] _outputMeshes)
        {
            if (_value <= 0)
            {
                _output = new long[0];
                _outputMeshes = new Mesh[0][];
                return 0;
            }

            _output = new long[_CHIPS_HEAP_CLIP_.Length];
            _outputMeshes = null;
            int _maxHeapIndex = -1;
            int _heapCount = 0;

            long _temp = _value;
            // Each stack takes the remainder by its cap, or the full cap when that remainder is
            // zero. Examples: 250 gives [250, 0, 0]; 150000 gives [50000, 100000, 0]; 200000 gives
            // [100000, 100000, 0]. Anything left after the third stack is dropped.
            for (int i = 0; i < _CHIPS_HEAP_CLIP_.Length; i++)
            {
                if (_temp > 0)
                {
                    _output[i] = _temp % _CHIPS_HEAP_CLIP_[i];
                    if (_output[i] <= 0)
                    {
                        _output[i] = _CHIPS_HEAP_CLIP_[i];
                    }
                    else
                    {
                        _maxHeapIndex = i + 1;
                    }
                    _heapCount = i + 1;
                }
                else
                {
                    break;
                }
                _temp -= _output[i];
            }
            // Reached when every filled stack was a full cap, as with exactly 100000; the amount
            // is logged and treated as empty.
            if (_maxHeapIndex == -1)
            {
                Debug.LogError("error at calc heap array: " + _value);
                _output = new long[0];
                _outputMeshes = new Mesh[0][];
                return 0;
            }
            // Sized by the last stack filled, a full-clip one included. The loop below still walks
            // every entry of _output, and entries left at zero reach the continue before anything
            // is written.
            _outputMeshes = new Mesh[_heapCount][];
            int _maxChipsIndex = 0;
            long _tempHeapValue = 0;
            int _chipsCount = 0;
            List<Mesh> _tempLst = new List<Mesh>();
            for (int i = 0; i < _output.Length; i++)
            {
                _maxChipsIndex = 0;
                _tempHeapValue = _output[i];

                // Counts the denominations below both the stack's cap and its value, then steps
                // down one more, so the greedy split starts two below the first denomination that
                // is too big. Example: for 250, eight values (1 to 200) lie below it, leaving 7,
                // so the split starts at 100 and yields 100, 100 and 50, three chips.
                for (int j = 0; j < _CHIPS_FIXED_VALUE_.Length; j++)
                {
                    if (_CHIPS_HEAP_CLIP_[i] > _CHIPS_FIXED_VALUE_[j] && _tempHeapValue > _CHIPS_FIXED_VALUE_[j])
                    {
                        _maxChipsIndex++;
                    }
                    else
                    {
                        break;
                    }
                }
                // A stack of 1 matches no denomination and is skipped, leaving its mesh entry
                // null; a stack of 2 yields an empty array.
                if (_maxChipsIndex == 0)
                {
                    continue;
                }
                if (_maxChipsIndex > 0)
                {
                    _maxChipsIndex--;
                }
                _tempLst.Clear();
                int j2 = _maxChipsIndex - 1;
                // Greedy: takes the current chip while it fits, otherwise moves to the next
                // smaller one; once the loop reaches denomination 1, the rest is always taken.
                while (j2 >= 0)
                {
                    if (_tempHeapValue >= _CHIPS_FIXED_VALUE_[j2])
                    {
                        _tempHeapValue -= _CHIPS_FIXED_VALUE_[j2];
                        _tempLst.Add(m_ChipsMesh[j2]);
                        _chipsCount++;
                    }
                    else
                    {
                        j2--;
                    }
                }
                _outputMeshes[i] = _tempLst.ToArray();
            }
            return _chipsCount;
        }
        /// <summary>
        /// Sends the seat's cards to its middle slot and flags that the seat has a card on the
        /// table.
        /// </summary>
        internal void ShowSeatCard(int _chair, bool _showAction = false)
        {
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            int _index = GetMidCardIndex(_chair);
            _playerCardByChairId[_chair].ShowCardOver(_index, m_MidCardTF.position, _showAction);
            _playerInfo[_chair].SetIfCardOnTable(true);
        }
        /// <summary>
        /// Stops the seat's sends, rebuilds its stack from _jetton and shows the same amount on the
        /// info view.
        /// </summary>
        internal void SetSeatChipsAmount(int _chair, long _jetton)
        {
            if (!ConvertChair2Index(ref _chair))
            {
                return;
            }
            CloseChip(_chair);
            _playerChips[_chair].SeatChips.ClearHeap();
            _playerChips[_chair].SeatChips.BeGetChipsFromPool(ChipKind.NONE, _jetton);
            _playerInfo[_chair].SetChairIDValue(_jetton);
        }
    }
}
