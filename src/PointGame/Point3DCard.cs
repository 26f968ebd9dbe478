using UnityEngine;
using DG.Tweening;

namespace PointGame
{
    /// <summary>
    /// The cards of one seat item: their codes, the faces shown, their colours, and where they lie,
    /// at the seat or in a slot of the middle pile.
    /// </summary>
    internal sealed class Point3DCard : MonoBehaviour
    {
        private const int _MAX_CARDS_ = 4;
        private const float _CARD_FLY_TIME_ = 0.3f;
        private const float _MID_SLOT_GAP_ = 0.5f;

        private Point3DController _controller;
        private int _index;
        private Vector3 _seatPos;
        private Tweener _moveTw;
        internal int _cardCount;
        internal int[] _codes = new int[_MAX_CARDS_];
        internal Mesh[] _faces = new Mesh[_MAX_CARDS_];
        internal Material[] _colours = new Material[_MAX_CARDS_];
        /// <summary>
        /// The middle pile slot, -1 while the cards are at the seat.
        /// </summary>
        internal int _midSlot = -1;

        internal void Init(int _itemIndex, Point3DController p)
        {
            _controller = p;
            _index = _itemIndex;
            _seatPos = transform.position;
            _cardCount = 0;
        }

        internal void SetIndex(int _itemIndex)
        {
            _index = _itemIndex;
        }

        /// <summary>
        /// Stops the card flight in progress, where it is.
        /// </summary>
        internal void SetDOMoveManager()
        {
            if (_moveTw != null)
            {
                _moveTw.Kill(false);
                _moveTw = null;
            }
        }

        internal void DestroyBeforeStartGame()
        {
            Destroy(gameObject);
        }

        internal void SetDisable()
        {
            _cardCount = 0;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Cards back at their seat have been handed over and give their slot up (true); cards on the
        /// pile move to the slot given.
        /// </summary>
        internal bool HandOverCardInTable(int _slot, Vector3 _midPos)
        {
            if (_midSlot < 0)
            {
                return true;
            }
            ShowCardOver(_slot, _midPos, false);
            return false;
        }

        internal void ShowCardOver(int _slot, Vector3 _midPos, bool _isAction)
        {
            _midSlot = _slot;
            MoveTo(_midPos + new Vector3(_MID_SLOT_GAP_, 0f, 0f) * _slot, _isAction, _CARD_FLY_TIME_);
        }

        /// <summary>
        /// Cards from _start on become _count face-down cards at the seat.
        /// </summary>
        internal void ResetCards(int _start, int _count, bool _isAction)
        {
            ToSeat(_start, _count, _isAction, _CARD_FLY_TIME_);
        }

        internal void ShowToMePart(int[] _cards, bool _isHandCards)
        {
            for (int i = 0; i < _cards.Length; i++)
            {
                SetFace(i, _cards[i]);
            }
        }

        internal void DealCardForOne(int[] _cards, int _length)
        {
            ToSeat(0, _length, false, 0f);
            for (int i = 0; i < _length; i++)
            {
                SetFace(i, _cards[i]);
            }
        }

        /// <summary>
        /// Deals _count face-down cards from _start; random cards fly in, later by _offset.
        /// </summary>
        internal void ShowCardToBe(bool _isSelf, int _start, int _count, bool _isRandom, float _offset, float _totalOffset, bool _showNewCard, bool _hasSelf)
        {
            ToSeat(_start, _count, _isRandom, _CARD_FLY_TIME_ + _offset);
        }

        /// <summary>
        /// Shows the faces of the local player's newest cards.
        /// </summary>
        internal void ShowMeGetNewCard(int[] _newCards)
        {
            int _first = Mathf.Clamp(_cardCount - _newCards.Length, 0, _MAX_CARDS_);
            for (int i = 0; i < _newCards.Length; i++)
            {
                SetFace(_first + i, _newCards[i]);
            }
        }

        /// <summary>
        /// Winner cards take the red point material, the others the green one.
        /// </summary>
        internal void SetWinnerCardMaterial(int _cardIndex, bool _isWinner, bool _showToPos_Index, bool _addFrontIndex)
        {
            _colours[_cardIndex] = _controller.GetPointMaterial(_isWinner ? 9 : 0);
        }

        private void ToSeat(int _start, int _count, bool _isAction, float _time)
        {
            for (int i = _start; i < _start + _count; i++)
            {
                _codes[i] = 0;
                _faces[i] = null;
                _colours[i] = null;
            }
            _cardCount = _start + _count;
            _midSlot = -1;
            gameObject.SetActive(true);
            MoveTo(_seatPos, _isAction, _time);
        }

        private void SetFace(int _card, int _code)
        {
            _codes[_card] = _code;
            _faces[_card] = _controller.GetCardMeshFromCode(_code);
        }

        private void MoveTo(Vector3 _pos, bool _isAction, float _time)
        {
            SetDOMoveManager();
            if (_isAction)
            {
                _moveTw = transform.DOMove(_pos, _time, false);
            }
            else
            {
                transform.position = _pos;
            }
        }
    }
}
