/*
 * Point-table scenes are built in code and then driven through the table controller. Table creates
 * the scene objects and sets the controller's private fields through reflection, then calls Init
 * with a table size. Most tests call one controller method with a chair, then read back a seat
 * item's chips, card or text. Which item a chair lands on depends on the size, as the comments in
 * the tests list. Animated steps finish only after Host.Frames advances the tweens.
 */
using System.Reflection;
using ClientProto;
using DominoProto;
using PointGame;
using UnityEngine;
using Xunit;

/// <summary>
/// A point table wired as its scene would be: seven seat items (card, seat and sent chips, player
/// info), three pool stacks, 28 middle cards (off), meshes, materials and texts.
/// </summary>
internal sealed class Table
{
    /// <summary>
    /// Field initializers run before the constructor body, so the controller and these objects
    /// exist before any wiring.
    /// </summary>
    internal readonly Point3DController C = Host.Add<Point3DController>("Table");
    internal readonly Point3DCard[] Cards = new Point3DCard[7];
    internal readonly Point3DChips[] Seat = new Point3DChips[7];
    internal readonly Point3DChips[] Sent = new Point3DChips[7];
    internal readonly Point3DPlayerInfo[] Infos = new Point3DPlayerInfo[7];
    internal readonly Point3DChips[] Pool = new Point3DChips[3];
    internal readonly GameObject[] Fakes = new GameObject[28];
    internal readonly Mesh[] CardMesh = new Mesh[28];
    internal readonly Mesh[] ChipsMesh = new Mesh[33];
    internal readonly Material Red = new Material();
    internal readonly TextMesh PoolText = Host.Add<TextMesh>("PoolText");
    internal readonly GameObject D = new GameObject("D");
    /// <summary>
    /// The middle pile sits at x 100; cards sent there are tweened near that point.
    /// </summary>
    internal readonly Transform Mid = Host.Add<Transform>("Mid", 100f);

    internal Table(int size)
    {
        for (int i = 0; i < 7; i++)
        {
            // Card item i sits at x = i, so a card back at its seat shows its item index as its x.
            Cards[i] = Host.Add<Point3DCard>("Card" + i, i);
            Seat[i] = Host.Add<Point3DChips>("Seat" + i);
            Sent[i] = Host.Add<Point3DChips>("Sent" + i);
            // Info item i sits at x = 10 + i; the dealer button is moved to these positions.
            Infos[i] = Host.Add<Point3DPlayerInfo>("Info" + i, 10f + i);
            foreach (string _text in new[] { "m_ChairText", "m_ChipsText", "m_CountText", "m_StatusText", "m_SettleText" })
            {
                // Each name must match a private field of Point3DPlayerInfo; otherwise GetField
                // gives null and SetValue throws.
                Host.Set(Infos[i], _text, Host.Add<TextMesh>(_text));
            }
            Host.Set(Infos[i], "m_SelectGo", new GameObject("Select"));
        }
        for (int i = 0; i < 3; i++)
        {
            Pool[i] = Host.Add<Point3DChips>("Pool" + i);
        }
        for (int i = 0; i < 28; i++)
        {
            Fakes[i] = new GameObject("Fake" + i);
            // All 28 middle cards start inactive, which the fake-card tests count from.
            Fakes[i].SetActive(false);
            CardMesh[i] = new Mesh();
        }
        for (int i = 0; i < 33; i++)
        {
            ChipsMesh[i] = new Mesh();
        }
        // Every field must be set before Init, which builds the seats from them.
        Host.Set(C, "m_CardItems", Cards);
        Host.Set(C, "m_PlayerChipsItems", Seat);
        Host.Set(C, "m_SendChipsItems", Sent);
        Host.Set(C, "m_PoolChipsItems", Pool);
        Host.Set(C, "m_PlayerInfoItems", Infos);
        Host.Set(C, "m_MidCardTF", Mid.transform);
        Host.Set(C, "m_CardMesh", CardMesh);
        Host.Set(C, "m_ChipsMesh", ChipsMesh);
        Host.Set(C, "m_TableChipPoolCountText", PoolText);
        Host.Set(C, "m_DGo", D);
        Host.Set(C, "m_FakeCardInMid", Fakes);
        Host.Set(C, "m_RedMaterial", Red);
        Host.Set(C, "m_GreenMaterial", new Material());
        // Char 7 on chair 0 is the current account when Init runs.
        Host.SetAccount(7, 0);
        // Init takes the table size, which picks the seat items in use.
        C.Init(size);
    }

    /// <summary>
    /// Reads a private field of an info item, so its text and selection objects can be checked.
    /// </summary>
    internal static T Field<T>(Point3DPlayerInfo info, string field)
    {
        return (T)typeof(Point3DPlayerInfo).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(info);
    }

    internal static string Text(Point3DPlayerInfo info, string field)
    {
        return Field<TextMesh>(info, field).text;
    }
}

public class TableTests
{
    [Fact]
    public void SeatsFollowTheTableSizeAndShowTheirInfo()
    {
        // Size 3 uses items 0, 2 and 5.
        Table _t = new Table(3);
        Assert.False(_t.Seat[1].gameObject.activeSelf);
        // Item 1 is unused at size 3 and hidden; item 2 is shown.
        Assert.True(_t.Seat[2].gameObject.activeSelf);

        // Chair 1 is item 2 at size 3, so that item gets the chair number, the chips text and the
        // seat chips value.
        _t.C.ApplyRoomMemberState(new RoomMember { chair = 1, jetton = 300 });
        Assert.Equal("1", Table.Text(_t.Infos[2], "m_ChairText"));
        Assert.Equal("300", Table.Text(_t.Infos[2], "m_ChipsText"));
        Assert.Equal(300, _t.Seat[2]._value);

        _t.C.ApplyMemberInfo(new hisMemberInfo { iChairId = 2, handCards = new[] { 12, 34 }, betState = 3 });
        // Chair 2 is item 5, whose card holds the hand codes in order; betState 3 shows as the
        // CALL state name.
        Assert.Equal(new[] { 12, 34 }, _t.Cards[5]._codes[..2]);
        Assert.Equal("enTPBetState_CALL", Table.Text(_t.Infos[5], "m_StatusText"));
        _t.C.ApplyMemberInfo(new hisMemberInfo { iChairId = 0, handCards = new[] { 12 }, betState = 1 });
        // Chair 0 with a single card leaves item 0's card holding a slot in the middle pile.
        Assert.True(_t.Cards[0]._midSlot >= 0);

        _t.C.SetSeatChairStatus(1, ChairStatus.CHAIR_PLAYING);
        _t.C.SetSeatInfoCounts(1, 2, 3);
        Assert.Equal("CHAIR_PLAYING", Table.Text(_t.Infos[2], "m_StatusText"));
        // The counts show as "2/3".
        Assert.Equal("2/3", Table.Text(_t.Infos[2], "m_CountText"));

        _t.C.RefreshAllPlayerInfo(new RoundInfo { curChair = 1 });
        // The current chair's selection marker is turned on, and ResetPlayerInfoViews turns it off
        // again.
        Assert.True(Table.Field<GameObject>(_t.Infos[2], "m_SelectGo").activeSelf);
        _t.C.ResetPlayerInfoViews();
        Assert.False(Table.Field<GameObject>(_t.Infos[2], "m_SelectGo").activeSelf);

        _t.C.SetSeatChipsAndCards(1, 50);
        Assert.Equal(50, _t.Sent[2]._value);
        // Putting chips on the seat also clears the count text.
        Assert.Equal("", Table.Text(_t.Infos[2], "m_CountText"));
        _t.C.ResetSeatAndCards(1);
        Assert.Equal(0, _t.Sent[2]._value);
        // ResetSeatAndCards zeroes both the sent chips and the seat chips of the item.
        Assert.Equal(0, _t.Seat[2]._value);
        _t.C.ResetSeatInfo(1);
        Assert.Equal("", Table.Text(_t.Infos[2], "m_ChipsText"));

        // Re-laid for two seats: items 0 and 3; item 2 is hidden.
        Table _t7 = new Table(7);
        _t7.C.InitSeats(2);
        // After InitSeats(2) on a seven-item table, chair 1 lands on item 3.
        _t7.C.SetSeatChipsAmount(1, 90);
        Assert.Equal("90", Table.Text(_t7.Infos[3], "m_ChipsText"));
        Assert.False(_t7.Seat[2].gameObject.activeSelf);
    }

    [Fact]
    public void ChairsRotateFromTheSeatAndOutOfRangeChairsAreIgnored()
    {
        // Size 5 uses items 0, 1, 3, 4 and 6; the map from seat 2 is 2,3,4,0,1.
        Table _t = new Table(5);
        // Chair c goes to position map[c] among items 0, 1, 3, 4, 6. Chair 3 gives position 0,
        // item 0; chair 0 gives position 2, item 3.
        _t.C.RebuildChairMapFromSeat(2);

        _t.C.SetSeatChipsAmount(3, 777);
        _t.C.SetSeatChipsAmount(0, 111);
        _t.C.SetSeatChipsAmount(5, 555);
        // Chairs 5 and -1 are outside 0 to 4, so the 555 is written nowhere.
        _t.C.SetSeatChipsAmount(-1, 555);

        Assert.Equal("777", Table.Text(_t.Infos[0], "m_ChipsText"));
        Assert.Equal("111", Table.Text(_t.Infos[3], "m_ChipsText"));
        Assert.DoesNotContain(_t.Infos, _info => Table.Text(_info, "m_ChipsText") == "555");
    }

    [Fact]
    public void CardsAreDealtShownAndGathered()
    {
        // Size 4 uses items 0, 2, 3 and 5.
        Table _t = new Table(4);
        _t.C.DealHandCards(0, new[] { 12, 34 }, 2);
        // Item 0's faces are taken from the wired m_CardMesh array, one mesh per dealt code.
        Assert.Same(_t.CardMesh[8], _t.Cards[0]._faces[0]);
        Assert.Same(_t.CardMesh[19], _t.Cards[0]._faces[1]);
        // Chair 1 at size 4 is item 2.
        _t.C.DealSeatCards(1, new[] { 23, 66 }, true);
        Assert.Same(_t.CardMesh[14], _t.Cards[2]._faces[0]);
        Assert.Same(_t.CardMesh[27], _t.Cards[2]._faces[1]);

        // Init gathered every item on the pile in item order, so the slots are the items'.
        _t.C.ShowSeatCard(1, false);
        _t.C.ShowSeatCard(2, true);
        Assert.True(_t.Infos[2]._isCardOnTable);
        Assert.Equal(1, _t.Cards[2]._midSlot);
        // Item 2 keeps slot 1 and item 3 slot 2 in the middle pile.
        Assert.Equal(2, _t.Cards[3]._midSlot);
        Host.Frames(0.5f);
        // After 0.5 s the tween has put item 3's card at x 101.
        Assert.Equal(101f, _t.Cards[3].transform.position.x);

        // Items 0 and 1 are back at their seats: their slots are given up and the others move down.
        _t.C.DealHandCards(1, new[] { 11 }, 1);
        // ResolveArrivedCards frees the slots of cards back at their seats. Item 3 then drops to
        // slot 0, at x 100, and item 5 to slot 1.
        _t.C.ResolveArrivedCards();
        Assert.Equal(0, _t.Cards[3]._midSlot);
        Assert.Equal(100f, _t.Cards[3].transform.position.x);
        Assert.Equal(1, _t.Cards[5]._midSlot);

        // Chair 9 is out of range and dealt to item 0.
        _t.C.DealCardsToSeatsFull(new[] { 3, 9 }, new[] { 56, 45 }, 0, 2, 0, true);
        Host.Frames(1f);
        Assert.Equal(2, _t.Cards[5]._cardCount);
        Assert.Equal(5f, _t.Cards[5].transform.position.x);
        // After a second, chair 3's item 5 holds two cards at its seat, x 5, while chair 9's codes
        // land on item 0.
        Assert.Equal(new[] { 56, 45 }, _t.Cards[0]._codes[..2]);

        _t.C.ShowSeatCardFacesOptional(0, 1, true);
        // Face 1 of chair 0's card is coloured with the red material.
        Assert.Same(_t.Red, _t.Cards[0]._colours[1]);
        _t.C.ResetTable();
        // ResetTable puts the card of each item in use back into the middle pile.
        Assert.All(new[] { 0, 2, 3, 5 }, _item => Assert.True(_t.Cards[_item]._midSlot >= 0));
        _t.C.ResetFakeCards();
        // ResetFakeCards also hides item 0's card object.
        Assert.False(_t.Cards[0].gameObject.activeSelf);
    }

    [Fact]
    public void MiddleCardsShowTheCountAskedFor()
    {
        Table _t = new Table(2);
        _t.C.RevealFakeCardsCount(4);
        // The count turns on that many middle cards from the front.
        Assert.Equal(new[] { true, true, true, true, false }, System.Array.ConvertAll(_t.Fakes[..5], _go => _go.activeSelf));
        _t.C.RevealFakeCardsCount(2);
        // A second call adds to those already shown, so Fakes[5] is now on.
        Assert.True(_t.Fakes[5].activeSelf);
        _t.C.HideFakeCards(3);
        // HideFakeCards(3) leaves only the first three on.
        Assert.Equal(new[] { true, true, true, false, false, false }, System.Array.ConvertAll(_t.Fakes[..6], _go => _go.activeSelf));
        _t.C.ResetFakeCards();
        Assert.DoesNotContain(_t.Fakes, _go => _go.activeSelf);
        _t.C.ShowAllFakeAndRefresh();
        // On this two-seat table, ShowAllFakeAndRefresh shows eight middle cards.
        Assert.Equal(8, System.Array.FindAll(_t.Fakes, _go => _go.activeSelf).Length);
    }

    [Fact]
    public void BetsMoveChipsFromTheSeat()
    {
        Table _t = new Table(3);
        _t.C.SetSeatChipsAmount(0, 1000);
        _t.C.ApplyBetState(BetState.enTPBetState_RAISE, 0, 800, 200, true);
        // Nothing moves until the chip tween ends.
        Assert.Equal(0, _t.Sent[0]._value);
        Host.Frames(0.6f);
        Assert.Equal(800, _t.Seat[0]._value);
        Assert.Equal(200, _t.Sent[0]._value);
        // After about 0.6 s the 200 raise has left the seat: the seat shows 800 and the sent stack
        // 200.
        Assert.Equal("800", Table.Text(_t.Infos[0], "m_ChipsText"));

        _t.C.ApplyBetState(BetState.enTPBetState_CHECK, 1, 500, 0, false);
        // Chair 1 at size 3 is item 2, whose sent chips are marked as a check.
        Assert.Equal(ChipKind.CHECK, _t.Sent[2]._kind);
        _t.C.SetSeatChipsByBet(BetState.enTPBetState_SMALLBLIND, 2, 100);
        Assert.Equal(ChipKind.MIN_BLIND, _t.Sent[5]._kind);
        // The small blind on chair 2, item 5, shows as MIN_BLIND with its 100.
        Assert.Equal(100, _t.Sent[5]._value);

        _t.C.SetPoolChipsValue(0, 5000);
        // Pool index 3 is past the three pool stacks; the call must not throw.
        _t.C.SetPoolChipsValue(3, 6000);
        Assert.Equal(5000, _t.Pool[0]._value);
        _t.C.ResetSeatChipsViews();
        // ResetSeatChipsViews zeroes every sent stack.
        Assert.All(_t.Sent, _chips => Assert.Equal(0, _chips._value));
    }

    [Fact]
    public void PoolIsPaidOnceAndWinsGoToTheSeat()
    {
        Table _t = new Table(3);
        _t.C.SetSeatChips(ChipKind.NONE, 0, 100);
        _t.C.SetSeatChips(ChipKind.NONE, 2, 200);
        int _paid = 0;
        // The callback waits for the chips to reach the pool stack.
        _t.C.DispatchPoolChipsNow(1, 300, true, () => _paid++);
        Assert.Equal(0, _paid);
        Host.Frames(0.6f);
        // It runs once after about 0.6 s, the pool holds 300, and item 0's sent chips are cleared.
        Assert.Equal(1, _paid);
        Assert.Equal(300, _t.Pool[1]._value);
        Assert.Equal(0, _t.Sent[0]._value);

        // Pool index 3 is out of range, so nothing is dispatched and the callback does not run.
        _t.C.DispatchPoolChipsNow(3, 300, false, () => _paid++);
        Assert.Equal(1, _paid);

        _t.C.ShowPoolCountText(1234567);
        // The total is padded to nine digits in groups of three: 1234567 gives 001,234,567.
        Assert.Equal("001,234,567", _t.PoolText.text);
        _t.C.ShowPoolCountText(1234567890);
        // Ten digits come out as 123,456,7890.
        Assert.Equal("123,456,7890", _t.PoolText.text);

        long _seat = _t.Seat[2]._value;
        // Chair 1 is item 2. Pool 1 is emptied, the 1300 win is added to the seat, and the settle
        // text shows the 200 as +200.
        _t.C.DispatchTableWinChips(1, 300, 1300, 200, false);
        Assert.Equal(0, _t.Pool[1]._value);
        // Credited once, not once per pool stack.
        Assert.Equal(_seat + 1300, _t.Seat[2]._value);
        Assert.Equal("+200", Table.Text(_t.Infos[2], "m_SettleText"));
        Assert.Equal("1300", Table.Text(_t.Infos[2], "m_ChipsText"));
        // The pool count text goes back to nine zeros.
        Assert.Equal("000,000,000", _t.PoolText.text);
    }

    [Fact]
    public void ChipHeapsFollowTheClips()
    {
        Table _t = new Table(1);
        long[] _heaps;
        Mesh[][] _meshes;

        // 250000: a 50000 stack of five 10000 chips and a 200000 stack of four 50000 chips.
        Assert.Equal(9, _t.C.CalcChipHeap(250000, out _heaps, out _meshes));
        Assert.Equal(new long[] { 50000, 200000, 0 }, _heaps);
        Assert.Equal(new[] { 5, 4 }, System.Array.ConvertAll(_meshes, _m => _m.Length));
        Assert.Same(_t.ChipsMesh[12], _meshes[0][0]);

        // Zero gives no chips and empty arrays.
        Assert.Equal(0, _t.C.CalcChipHeap(0, out _heaps, out _meshes));
        Assert.Empty(_heaps);
        // No non-zero remainder: empty, as for zero.
        Assert.Equal(0, _t.C.CalcChipHeap(100000, out _heaps, out _meshes));
        Assert.Empty(_meshes);

        // A full-clip stack after the last non-zero remainder.
        Assert.Equal(10, _t.C.CalcChipHeap(100050000, out _heaps, out _meshes));
        Assert.Equal(new long[] { 50000, 100000000, 0 }, _heaps);
        Assert.Equal(new[] { 5, 5 }, System.Array.ConvertAll(_meshes, _m => _m.Length));
    }

    [Fact]
    public void DealerButtonMovesAtOnceOrFlies()
    {
        Table _t = new Table(3);
        _t.C.MoveDealerButton(1, false);
        // Chair 1 at size 3 is item 2, whose info sits at x 12; without flying, the button moves
        // at once.
        Assert.Equal(12f, _t.D.transform.position.x);

        _t.C.MoveDealerButton(2, true);
        Host.Frames(0.2f);
        // A new flight to chair 0 starts before the one to chair 2 has ended.
        _t.C.MoveDealerButton(0, true);
        Host.Frames(0.25f);
        // At 0.25 s the button has not yet reached item 0's x 10.
        Assert.NotEqual(10f, _t.D.transform.position.x);
        Host.Frames(0.4f);
        // About 0.65 s after the second move, it has arrived.
        Assert.Equal(10f, _t.D.transform.position.x);
        _t.C.MoveDealerButton(7, false);
        // Chair 7 is out of range, so the button stays where it is.
        Assert.Equal(10f, _t.D.transform.position.x);
    }
}
