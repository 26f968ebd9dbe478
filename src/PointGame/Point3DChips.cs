using System;
using UnityEngine;

namespace PointGame
{
    /// <summary>
    /// A chip stack: its value, split into heaps by Point3DController.CalcChipHeap, and its moves,
    /// which call back when they end.
    /// </summary>
    internal sealed class Point3DChips : MonoBehaviour
    {
        private const float _MOVE_TIME_ = 0.5f;

        private Point3DController _controller;
        internal long _value;
        internal ChipKind _kind;
        internal long[] _heaps = new long[0];
        internal Mesh[][] _heapMeshes = new Mesh[0][];
        private Action _onMoveEnd;
        private float _moveEndTime;

        internal void Init(Point3DController p)
        {
            _controller = p;
            ClearHeap();
        }

        internal void SetMaxScale()
        {
            gameObject.SetActive(true);
        }

        internal void SetHide()
        {
            gameObject.SetActive(false);
        }

        internal void ClearHeap()
        {
            SetValue(0);
        }

        internal void AddChips(long _chips)
        {
            SetValue(_value + _chips);
        }

        /// <summary>
        /// The stack shows _chips, the action it came from marked by _state.
        /// </summary>
        internal void BeGetChipsFromPool(ChipKind _state, long _chips)
        {
            _kind = _state;
            SetValue(_chips);
        }

        /// <summary>
        /// The number of heaps shown, at most _heapClipCount.
        /// </summary>
        internal int GetMaxHeapCount(int _heapClipCount)
        {
            return Mathf.Clamp(_heaps.Length, 0, _heapClipCount);
        }

        /// <summary>
        /// The whole stack flies off. The callback gets whether there were chips to send.
        /// </summary>
        internal void SendChipsTo(bool _isAction, int _targetHeapCount, Action<bool> _onEnd)
        {
            bool _hadChips = _value > 0;
            ClearHeap();
            Move(_isAction, () => _onEnd(_hadChips));
        }

        /// <summary>
        /// Chips fly from the seat, which is left with _seatValue.
        /// </summary>
        internal void SendChipsFromSeat(long _seatValue, bool _isAction, int _targetHeapCount, Action<bool> _onEnd)
        {
            SetValue(_seatValue);
            Move(_isAction, () => _onEnd(true));
        }

        /// <summary>
        /// Ends the move in progress at once.
        /// </summary>
        internal void BeSendedEnd()
        {
            Action _onEnd = _onMoveEnd;
            _onMoveEnd = null;
            if (_onEnd != null)
            {
                _onEnd();
            }
        }

        void Update()
        {
            if (_onMoveEnd != null && Time.time >= _moveEndTime)
            {
                BeSendedEnd();
            }
        }

        private void Move(bool _isAction, Action _onEnd)
        {
            BeSendedEnd();
            _onMoveEnd = _onEnd;
            _moveEndTime = Time.time + _MOVE_TIME_;
            if (!_isAction)
            {
                BeSendedEnd();
            }
        }

        private void SetValue(long _chips)
        {
            _value = _chips;
            _controller.CalcChipHeap(_chips, out _heaps, out _heapMeshes);
        }
    }
}
