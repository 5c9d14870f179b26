/*
 * Drives the general list of the scene that SceneTest builds over heroes 101 to 103. Each test
 * changes the cache or calls the list directly, then checks the items, their order, which one is
 * checked, GameCache.upgradeGeneralId and what the parent Recorder got.
 */
using System.Linq;
using com.think.data.cache.general;
using com.think.messages;
using UnityEngine;
using Xunit;

public class GeneralsListTests : SceneTest
{
    private string Listed()
    {
        // Items are sorted by x position and named by their zero-padded general id, with a star on
        // the checked one, so "0000000101* 0000000102" means 101 is selected.
        return string.Join(" ", scene.list.grid.GetComponentsInChildren<GeneralListItemViewScript>().OrderBy(g => g.transform.localPosition.x)
            .Select(g => g.name + (g.GetComponent<UICheckbox>().isChecked ? "*" : "")));
    }

    [Fact]
    public void StartFillsTheListFromTheCache()
    {
        Assert.Equal("0000000101* 0000000102 0000000103", Listed());
        // Sorted because only which messages arrive is fixed, not their order.
        Assert.Equal(new[] { "OnActivateGeneral 101", "UpdateGeneralList" }, parent.got.OrderBy(s => s));
        Assert.Equal(2, Item(103).GetComponent<GeneralListItemViewScript>().Response.General_type);
    }

    [Fact]
    public void PreselectionAndSceneRules()
    {
        // An id in the list, such as 102, is checked and then reset to 0; an id not in the list,
        // such as 999, leaves the first item checked and stays as set.
        GameCache.upgradeGeneralId = 102;
        Load(60001);
        Assert.Equal("0000000101 0000000102* 0000000103", Listed());
        Assert.Equal(0, GameCache.upgradeGeneralId);

        GameCache.upgradeGeneralId = 999;
        Load(60001);
        Assert.Equal("0000000101* 0000000102 0000000103", Listed());
        Assert.Equal(999, GameCache.upgradeGeneralId);
        Assert.False(scene.list.findGeneralListItem(101).SkipDragSelf);

        GameCache.upgradeGeneralId = 0;
        // Scene 60015 adds a bag item with no Response and turns on SkipDragSelf; the bag item
        // counts, so the size is 1 once all four heroes are gone.
        Load(60015);
        Assert.Equal(4, scene.list.GetGeneralSize());
        Assert.Contains(scene.list.grid.GetComponentsInChildren<GeneralListItemViewScript>(), g => g.IsBag && g.Response == null);
        Assert.True(scene.list.findGeneralListItem(101).SkipDragSelf);
        GeneralManager.instance.add(new GeneralResponse { General_id = 104, General_type = 1, Cell = 255 });
        scene.list.Hide(104);
        foreach (int id in new[] { 101, 102, 103, 104 })
        {
            GeneralManager.instance.remove(id);
        }
        Assert.Equal(1, scene.list.GetGeneralSize());
    }

    [Fact]
    public void ListFollowsTheCache()
    {
        GeneralManager.instance.add(new GeneralResponse { General_id = 104, General_type = 1, Cell = 255 });
        Assert.Equal("0000000101* 0000000102 0000000103 0000000104", Listed());

        // A cell change in the cache reaches the list's GeneralResponse and is passed on to the
        // parent as UpdateGeneral.
        GeneralManager.instance.updateGeneralCell(102, 3);
        Assert.Equal(3, scene.list.findGeneral(102).Cell);
        Assert.Contains("UpdateGeneral 102", parent.got);

        GeneralManager.instance.remove(101);
        // A frame runs before 101 is checked as gone; the selection then moves to 102, and
        // upgradeGeneralId follows it.
        Engine.RunFrame(0.02f);
        Assert.Null(scene.list.findGeneral(101));
        Assert.Equal("0000000102 0000000103 0000000104", Listed());
        Assert.Contains("OnDeleteGeneral 101", parent.got);
        Assert.Equal(102, GameCache.upgradeGeneralId);
    }

    [Fact]
    public void LookUpsActOnTheMatchingItem()
    {
        scene.list.Hide(102);
        // The test expects instance id 1103 to hide hero 103, and Wake to bring both back in their
        // old places.
        scene.list.HideByInstanceId(1103);
        Assert.Equal("0000000101*", Listed());
        scene.list.Wake(102);
        scene.list.WakeByInstanceId(1103);
        Assert.Equal("0000000101* 0000000102 0000000103", Listed());

        Assert.Equal(103, scene.list.findGeneral(103).General_id);
        Assert.Null(scene.list.findGeneralListItem(999));
        GeneralResponse updated = new GeneralResponse { General_id = 102, Cell = 9 };
        // UpdateGeneral keeps the given object itself, not a copy of its fields.
        scene.list.UpdateGeneral(updated);
        Assert.Same(updated, scene.list.findGeneral(102));
        // Replace drops 102 and lists 105 after 103, so the count stays 3.
        scene.list.Replace(updated, new GeneralResponse { General_id = 105 });
        Assert.Equal("0000000101* 0000000103 0000000105", Listed());
        Assert.Equal(3, scene.list.GetGeneralSize());

        scene.list.setDragDropable(false);
        Assert.True(scene.list.findGeneralListItem(103).SkipDragSelf);
    }

    [Fact]
    public void HeroDroppedOnTheListGoesToTheParent()
    {
        Scene.Drop(Item(101), slots[0].gameObject);
        GameObject hero = slots[0].GeneralListItemViewer.gameObject;
        // Dropping a slot's hero on the list only reports it to the parent; the hero stays under
        // its slot.
        Scene.Drop(hero, scene.list.gameObject);
        Assert.Contains("SetGeneralToList 101", parent.got);
        Assert.Same(slots[0].transform, hero.transform.parent);

        scene.list.grid.gameObject.SetActive(false);
        // RequireReceiver fails the test if the list has no OnEndMove handler; the handler turns
        // the grid back on.
        scene.list.SendMessage("OnEndMove", null, SendMessageOptions.RequireReceiver);
        Assert.True(scene.list.grid.gameObject.activeSelf);
    }

    [Fact]
    public void HeroTalks()
    {
        scene.list.talk(999, "?");
        Assert.False(scene.list.talkRoot.activeSelf);

        scene.list.talk(102, "hello");
        Assert.True(scene.list.talkRoot.activeSelf);
        Assert.Equal("hello", scene.list.labelTalk.text);
        Assert.Same(scene.list.transform, scene.list.talkRoot.transform.parent);
        // The bubble sits on the list at this offset and grows from scale 0.01 to full size over
        // about 0.3 seconds of frames.
        Assert.Equal(new Vector3(200f, 0f, -10f), scene.list.talkRoot.transform.localPosition);
        Assert.Equal(0.01f, scene.list.talkRoot.transform.localScale.x);
        Engine.RunFrame(0.15f);
        Assert.InRange(scene.list.talkRoot.transform.localScale.x, 0.2f, 0.8f);
        Engine.RunFrame(0.15f);
        Assert.Equal(Vector3.one, scene.list.talkRoot.transform.localScale);
        // 1.2 seconds later the bubble is hidden and its TweenScale removed.
        Engine.RunFrame(1.2f);
        Assert.False(scene.list.talkRoot.activeSelf);
        Assert.Null(scene.list.talkRoot.GetComponent<TweenScale>());
    }
}
