/*
 * Checks shared helper types outside any level: the shuffle and join extensions, the per-type
 * cache, the timed stack, level-name mapping, time-based material animation, the scroll panel's
 * drag and fling, and the click manager's choice among cameras. Most tests call the types
 * directly. The scroll panel and click tests first start the game and build their objects inside
 * Engine.Setup, then drive mouse input and frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LibraryTests
{
    [Fact]
    public void ShuffleKeepsEveryItemAndDelimitedStringJoins()
    {
        List<int> items = Enumerable.Range(0, 50).ToList();
        // Shuffle returns the same items in a new sequence and leaves the source list in its
        // original order; it also takes a read-only collection.
        Assert.Equal(Enumerable.Range(0, 50), items.Shuffle().OrderBy(i => i));
        Assert.Equal(Enumerable.Range(0, 50), items);
        Assert.Equal(Enumerable.Range(0, 50), items.AsReadOnly().Shuffle().OrderBy(i => i));
        // ShuffleInPlace reorders the list itself, still keeping every item.
        items.ShuffleInPlace();
        Assert.Equal(Enumerable.Range(0, 50), items.OrderBy(i => i));
        Assert.Equal("1|2|3", new[] { 1, 2, 3 }.ToDelimitedString("|"));
        Assert.Equal("", new int[0].ToDelimitedString(","));
        // A null source throws NullReferenceException.
        Assert.Throws<NullReferenceException>(() => ((IEnumerable<int>)null).Shuffle());
    }

    [Fact]
    public void GenericCacheIsSharedPerTypeReplacesByNameAndResets()
    {
        GenericCache<string> first = new GenericCache<string>();
        GenericCache<string> second = new GenericCache<string>();
        // Reset first, because the cache is shared by every GenericCache<string> and would
        // otherwise hold earlier entries.
        first.ResetCache();
        first.SetItem("a", "one");
        first.SetItem("a", "two");
        // Setting the same name again replaces the value, and a second instance sees the change.
        Assert.Equal("two", second.GetItem("a"));
        // Names are case-sensitive, so A does not find a.
        Assert.False(second.HasItem("A"));
        second.ResetCache();
        // Resetting through either instance clears the shared entries.
        Assert.Null(first.GetItem("a"));
    }

    [Fact]
    public void TimeBasedStackShowsTheNewestLiveItem()
    {
        TimeBasedStack<string> stack = new TimeBasedStack<string>();
        List<string> changes = new List<string>();
        List<string> timeouts = new List<string>();
        stack.OnChanged += changes.Add;
        stack.OnItemTimeout += timeouts.Add;

        stack.Add("ice", 1);
        stack.Add("super", 2);
        // An item added with lifetime 0 never becomes Current and does not raise OnChanged.
        stack.Add("bad", 0);
        Assert.Equal("super", stack.Current);
        // The numbers fit the re-added ice growing to a lifetime of 1 + 2 = 3. It outlives
        // Update(2.5), which times out super (2), and the next Update(1) reaches 3.5 and empties
        // the stack.
        stack.Add("ice", 2, true);
        Assert.Equal("ice", stack.Current);

        stack.Update(2.5f);
        Assert.Equal("ice", stack.Current);
        Assert.Equal(new[] { "super" }, timeouts);
        stack.Update(1);
        Assert.Null(stack.Current);
        // OnChanged received ice, super, ice, and finally null once nothing live remained.
        Assert.Equal(new[] { "ice", "super", "ice", null }, changes);
    }

    [Fact]
    public void LevelMappingIgnoresCaseAndFallsBackToGrass()
    {
        // Numbers map to level names, and unknown numbers fall back to Grass; names match ignoring
        // case, and unknown names give 0.
        Assert.Equal("City", LevelMapping.GetLevelName(1));
        Assert.Equal("Grass", LevelMapping.GetLevelName(9));
        Assert.Equal(2, LevelMapping.GetLevelNumber("nEoN"));
        Assert.Equal(0, LevelMapping.GetLevelNumber("Moon"));
    }

    [Fact]
    public void TileAnimationPicksTheMaterialByTime()
    {
        List<Material> materials = new List<Material> { new Material(), new Material(), new Material() };
        TileAnimation animation = new TileAnimation(materials);
        // Each material shows for two frame times. 3 frames gives 3 / 2 = 1.5, so index 1; 7
        // frames gives 3.5, which wraps to index 0 with three materials.
        animation.SetTileSpeed(Engine.FrameTime * 2);
        Assert.Same(materials[0], animation.GetCurrentMaterial());
        for (int i = 0; i < 3; i++)
            Engine.Frame();
        Assert.Same(materials[1], animation.GetCurrentMaterial());
        for (int i = 0; i < 4; i++)
            Engine.Frame();
        Assert.Same(materials[0], animation.GetCurrentMaterial());

        // With Clamp set, time past the end holds the last material; Inverted with Reset also
        // starts from the last.
        animation.Clamp = true;
        Assert.Same(materials[2], animation.GetCurrentMaterial());
        animation.Inverted = true;
        animation.Reset();
        Assert.Same(materials[2], animation.GetCurrentMaterial());
    }

    [Fact]
    public void ScrollPanelFollowsTheDragAndReturnsWithinItsContent()
    {
        TestGame.Start();
        ScrollPanel panel = null;
        Engine.Setup(() => panel = ScrollPanelFactory.GetVerticalScrollPanelWithCamera(new Vector3(100, 0, -10), 20, 4, 5));
        Transform camera = panel.transform;
        // The camera shows the 5 units asked for, so it starts half of them below the top.
        Assert.Equal(-2.5f, camera.position.y, 3);
        Assert.Equal(100f, camera.position.x, 3);

        Host.Mouse(160, 200, true);
        // Dragging 192 pixels up on screen moves the camera down. After release it settles at
        // -17.5, since 20 units of content seen 5 at a time leave the centre between -2.5 and -(20
        // - 2.5).
        Host.Mouse(160, 392, true);
        Assert.True(camera.position.y < -2.5f);
        Host.Mouse(160, 392, false);
        Host.Wait(3);
        Assert.Equal(-17.5f, camera.position.y, 1);

        Host.Mouse(160, 400, true);
        Host.Mouse(160, 100, true);
        Host.Mouse(160, 100, false);
        float farthest = camera.position.y;
        for (int frame = 0; frame < 90; frame++)
        {
            Engine.Frame();
            farthest = Mathf.Max(farthest, camera.position.y);
        }
        // Flung past its top, the list slows four times faster and stops within 2 units.
        Assert.True(farthest < -2.5f + 2);
        // After the fling it comes back to rest at the top, -2.5, without drifting in x.
        Assert.Equal(-2.5f, camera.position.y, 1);
        Assert.Equal(100f, camera.position.x, 3);
    }

    [Fact]
    public void ClickManagerTakesTheDeepestCameraAndTellsClicksFromDrags()
    {
        TestGame.Start();
        GameObject front = null, back = null;
        Camera low = null, high = null;
        Engine.Setup(() =>
        {
            // low covers the whole screen and looks at back; high, made with 1 instead of 0, gets
            // the upper half and looks at front.
            low = Build.Cam("Low", null, new Vector3(200, 0, -10), 5, 0);
            high = Build.Cam("High", null, new Vector3(300, 0, -10), 5, 1);
            high.rect = new Rect(0, 0.5f, 1, 0.5f);
            back = Build.Plane("Back", null, 200, 0, 4, 4);
            front = Build.Plane("Front", null, 300, 0, 4, 4);
        });
        ClickManager clicks = new ClickManager();
        System.Action<float, float, bool> frame = (x, y, held) =>
        {
            Engine.SetMouse(new Vector3(x, y, 0), held);
            Engine.Frame();
            clicks.Update(low, high);
        };

        // A press and release at y 360, inside high's half, clicks front, not back, and is not a
        // drag.
        frame(160, 360, true);
        frame(160, 360, false);
        Assert.True(clicks.WasClicked(front));
        Assert.False(clicks.WasClicked(back));
        Assert.False(clicks.WasDragged());

        // Moving 10 pixels while held makes a drag. On release, back under the press still counts
        // as clicked, and WasDragged reports the drag.
        frame(160, 200, true);
        frame(170, 200, true);
        Assert.True(clicks.IsDragging());
        frame(170, 200, false);
        Assert.True(clicks.WasClicked(back));
        Assert.True(clicks.WasDragged());

        RaycastHit hit;
        // A ray through a point where low sees neither plane hits nothing.
        Assert.False(RaycastHelper.RaycastWithCameras(new[] { low }, new Vector3(10, 10, 0), out hit));
    }
}
