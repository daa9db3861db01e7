/*
 * Checks UGUI panel behaviour: dragging and raising DraggablePanel, resizing through a scaler,
 * closing UGUIInfoPanel and shortening its title, filling BuildObjStats entries from item
 * templates, and what the two popups accept in Activate. Panel<T> creates each panel on a
 * RectTransform and points TargetWindow at it, because the drag and position checks read
 * TargetWindow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Atavism;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    public PanelTests() => PlayerLoop.Reset();

    private static T Panel<T>() where T : UGUIPanel
    {
        var panel = new GameObject("Panel", typeof(RectTransform), typeof(T)).GetComponent<T>();
        panel.TargetWindow = (RectTransform)panel.transform;
        return panel;
    }

    [Fact]
    public void DragMovesWindowAndPointerDownRaisesPanel()
    {
        var canvas = new GameObject("Canvas").transform;
        var panel = Panel<DraggablePanel>();
        panel.transform.SetParent(canvas);
        new GameObject("Other").transform.SetParent(canvas);
        UGUIManager.Instance.GetCanvasScaleFactor = 2f;
        panel.TargetWindow.localPosition = new Vector3(1, 1, 5);
        ((IDragHandler)panel).OnDrag(new PointerEventData { delta = new Vector2(3, -4) });
        // The window moves by the delta times the scale factor 2: (1,1) plus (6,-8) gives (7,-7),
        // and z stays 5.
        Assert.Equal(new Vector3(7, -7, 5), panel.TargetWindow.localPosition);
        ((IPointerDownHandler)panel).OnPointerDown(new PointerEventData());
        // Pointer down moves the panel after "Other", making it the last sibling at index 1.
        Assert.Same(panel.transform, canvas.GetChild(1));
    }

    [Fact]
    public void DragWithScalerResizesIt()
    {
        var panel = Panel<DraggablePanel>();
        var scaler = (RectTransform)new GameObject("Scaler", typeof(RectTransform)).transform;
        scaler.sizeDelta = new Vector2(100, 50);
        Host.Set(panel, "scaler", scaler);
        AtavismClient.Instance.ClientToPixelFactor = 0.5f;
        panel.TargetWindow.localPosition = new Vector3(1, 2, 5);
        ((IDragHandler)panel).OnDrag(new PointerEventData { delta = new Vector2(10, -20) });
        // With a scaler set, dragging resizes instead of moving: (100,50) + (10,-20) × 0.5 =
        // (105,40). The window's z is expected to drop to 0.
        Assert.Equal(new Vector2(105, 40), scaler.sizeDelta);
        Assert.Equal(new Vector3(1, 2, 0), panel.TargetWindow.localPosition);
    }

    [Fact]
    public void InfoPanelClosesOnceAndShortensName()
    {
        var panel = Panel<UGUIInfoPanel>();
        var animator = new GameObject("Window").AddComponent<Animator>();
        animator.transform.SetParent(panel.transform);
        panel.UGUICloseButton = new GameObject("Close").AddComponent<Button>();
        PlayerLoop.Frame();
        // The first click plays Close. After the animator is reset to Idle, a second click must
        // not play Close again.
        panel.UGUICloseButton.onClick.Invoke();
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Close"));
        animator.Play("Idle");
        panel.UGUICloseButton.onClick.Invoke();
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));

        panel.Title = panel.gameObject.AddComponent<Text>();
        panel.TitleName = new GameObject("Short").AddComponent<Text>();
        // The short title keeps the first two characters, and a two-letter name is unchanged.
        panel.SetPanelName("Harbor");
        Assert.Equal(("Harbor", "Ha"), (panel.Title.text, panel.TitleName.text));
        panel.SetPanelName("Ox");
        Assert.Equal(("Ox", "Ox"), (panel.Title.text, panel.TitleName.text));
    }

    [Fact]
    public void BuildPanelMakesEntryPerPositiveIdAndReplacesThem()
    {
        var templates = AtavismClient.Instance.ItemTemplateManager._templates;
        templates[5] = new AtavismInventoryItem { name = "Wall", Icon = new Sprite() };
        templates[7] = new AtavismInventoryItem { name = "Door", Icon = new Sprite() };
        var panel = Panel<BuildObjStats>();
        var stats = new GameObject("Stats").transform;
        var slot = new GameObject("Slot", typeof(UGUIAtavismSlot), typeof(UGUIAtavismSocket)).transform;
        slot.SetParent(new GameObject("Entry").transform);
        slot.parent.SetParent(stats);
        Host.Set(panel, "modularStats", stats.gameObject);
        panel.gameObject.SetActive(false);
        // Activate must show a panel that starts inactive.
        panel.Activate(1);
        Assert.True(panel.gameObject.activeSelf);
        // Reads the socket on the first child of each entry under stats, in sibling order.
        IEnumerable<UGUIAtavismSocket> sockets() =>
            stats.Cast<Transform>().Select(t => t.GetChild(0).GetComponent<UGUIAtavismSocket>()).ToList();
        // Id 0 gets no entry, so only 5 and 7 appear, in list order. The later call with only 7
        // must replace both entries.
        panel.BuildPanel(new List<int> { 5, 0, 7 });
        PlayerLoop.Frame();
        Assert.Equal(new[] { ("Wall", templates[5].Icon), ("Door", templates[7].Icon) },
            sockets().Select(s => (s.GetSocketName(), s.GetIcon())));

        panel.BuildPanel(new List<int> { 7 });
        PlayerLoop.Frame();
        Assert.Equal(new[] { "Door" }, sockets().Select(s => s.GetSocketName()));
    }

    [Fact]
    public void StatsPopupShowsOnlyStrings()
    {
        var popup = Panel<BuildObjectStatsPopup>();
        var go = popup.gameObject;
        popup.statsText = go.AddComponent<Text>();
        go.SetActive(false);
        // A non-string argument throws InvalidCastException and leaves the popup hidden.
        Assert.Throws<InvalidCastException>(() => popup.Activate(42));
        Assert.False(go.activeSelf);
        popup.Activate("Walls: 3");
        Assert.Equal((true, "Walls: 3"), (go.activeSelf, popup.statsText.text));
    }

    [Fact]
    public void PartitionPopupShowsSelectionRecord()
    {
        var popup = Panel<PartitionInfoPopup>();
        var title = popup.gameObject.AddComponent<Text>();
        var fields = Enumerable.Range(0, 7).Select(i => new GameObject().AddComponent<TMP_InputField>()).ToList();
        Host.Set(popup, "title", title);
        Host.Set(popup, "fields", fields);
        popup.gameObject.SetActive(false);
        var selection = new WorldSelection { select = 12 };
        var info = selection.record.info;
        (info.name, info.description, info.category, info.orignode, info.addtime) = ("Hall", "North", 3, 40L, 99L);
        // The title shows select as text. The fields hold, in order: name, description, category,
        // orignode, addtime, a four-zero rotation, and the position with two decimals.
        info.position = new Vector3(1, 2, 3);
        popup.Activate(selection);
        Assert.Equal((true, "12"), (popup.gameObject.activeSelf, title.text));
        Assert.Equal(new[] { "Hall", "North", "3", "40", "99", "(0.00000, 0.00000, 0.00000, 0.00000)", "(1.00, 2.00, 3.00)" },
            fields.Select(f => f.text));
    }
}
