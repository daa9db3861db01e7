/*
 * Exercises log placement on an upgradable build piece. Each test starts with a fresh player loop
 * and a player holding two available log slots and a "Log" temp element. The piece's addon lists
 * three element objects: one tagged "Stone" and two tagged "Log". The tests then read back which
 * elements became active, which slots were used up, and what the tooltip label shows.
 */
using System.Linq;
using EasyBuildSystem.Features.Scripts.Core.Base.Piece;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BuildPieceTests
{
    private readonly Text _tip;
    private readonly LogSlot[] _slots;
    private readonly GameObject[] _logs;
    private readonly Demo_Upgradable_Interaction _piece;

    public BuildPieceTests()
    {
        PlayerLoop.Reset();
        _tip = new GameObject("label", typeof(Text)).GetComponent<Text>();
        new GameObject("tooltip", typeof(Demo_UI_Tooltip)).GetComponent<Demo_UI_Tooltip>().Label = _tip;
        var player = new GameObject("player", typeof(PickableController)).GetComponent<PickableController>();
        // Two slots, at indices 0 and 1; the first test expects the one at index 1, the last, to
        // be consumed.
        _slots = new[] { 0, 1 }.Select(i => new LogSlot { Object = new GameObject("log"), IsAvailable = true }).ToArray();
        player.Slots.AddRange(_slots);
        player.TempElements.Add("Log");
        // Each element is tagged with its own name, so the "Stone" at index 0 should be passed
        // over and the first "Log" at index 1 should activate first.
        _logs = new[] { "Stone", "Log", "Log" }.Select(t => new GameObject(t) { tag = t }).ToArray();
        _logs.ToList().ForEach(e => e.SetActive(false));
        var go = new GameObject("piece", typeof(AddonTheForestLike), typeof(PieceBehaviour), typeof(Demo_Upgradable_Interaction));
        go.GetComponent<AddonTheForestLike>().Elements = _logs;
        _piece = go.GetComponent<Demo_Upgradable_Interaction>();
    }

    private void Realize() => _piece.GetComponent<PieceBehaviour>().CurrentState = PieceState.Realized;

    /// <summary>
    /// Encodes each element's activeSelf as one digit in list order, so "010" means only the
    /// element at index 1 is active.
    /// </summary>
    private string Active() => string.Concat(_logs.Select(e => e.activeSelf ? 1 : 0));

    [Fact]
    public void InteractionPlacesOneLogFromTheLastAvailableSlot()
    {
        Realize();
        // The message ends with placed/total: three elements, none active yet.
        Assert.EndsWith("0/3", _piece.InteractionMessage);
        _piece.Interaction();
        Assert.Equal("010", Active());
        Assert.False(_slots[1].IsAvailable || _slots[1].Object.activeSelf);
        Assert.True(_slots[0].IsAvailable && _slots[0].Object.activeSelf);
        Assert.EndsWith("1/3", _piece.InteractionMessage);
        _piece.Show(Vector3.up);
        Assert.True(_tip.gameObject.activeSelf && _tip.transform.position == Vector3.up);
        Assert.Equal(_piece.InteractionMessage, _tip.text);
        _piece.Hide();
        Assert.False(_tip.gameObject.activeSelf);
    }

    [Fact]
    public void NothingIsPlacedUnlessRealizedMatchingAndIncomplete()
    {
        // This call comes before Realize, so it covers the unrealized case; the asserts below
        // expect no change from it.
        _piece.Interaction();
        Realize();
        // A held "Plank" alongside "Log" covers the matching case named in the test: nothing is
        // placed and every slot stays available.
        PickableController.Instance.TempElements.Add("Plank");
        _piece.Interaction();
        Assert.Equal("000", Active());
        Assert.True(_slots.All(s => s.IsAvailable));

        PickableController.Instance.TempElements.Remove("Plank");
        // With every element already active the piece is complete, so this interaction must leave
        // all slots and their objects untouched.
        _logs.ToList().ForEach(e => e.SetActive(true));
        _piece.Interaction();
        Assert.True(_slots.All(s => s.IsAvailable && s.Object.activeSelf));
        _piece.Hide();
        // Showing a complete piece after Hide keeps the tooltip hidden and its text empty.
        _piece.Show(Vector3.one);
        Assert.False(_tip.gameObject.activeSelf);
        Assert.Equal("", _tip.text);
    }
}
