/*
 * Checks the game end to end through Game's text commands on the stub engine. Fly reloads the
 * scene, starts a host, applies the given lines plus a final 30 frames and returns the local
 * ship's transform, so each call starts fresh while axis values set in it hold for those frames.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
    static Transform Fly(params string[] lines)
    {
        Game.Load();
        Game.Do("host");
        lines.Append("30").ToList().ForEach(line => Game.Do(line));
        return Game.Ship.transform;
    }

    [Fact]
    public void HostStartsAShipAndEndHostRemovesIt()
    {
        Fly();
        Assert.Contains("server True, paused False, cursor Locked, host hidden End Host", Game.Do("1"));
        Game.Do("esc");
        // The menu's host button now reads End Host, so clicking it stops the host and removes the
        // ship and its crosshair image.
        Assert.Contains("server False, paused False", Game.Do("host"));
        Assert.Null(Game.Ship);
        Assert.Null(GameManager.getInstance().canvas.gameObject.GetComponentInChildren<UnityEngine.UI.RawImage>());
    }

    [Fact]
    public void ClientStartsAShipWithoutServerAndEndClientRemovesIt()
    {
        Game.Load();
        Assert.Contains("server False, paused False, cursor Locked, host hidden End Host, client hidden", Game.Do("client"));
        Assert.Contains("ship none", Game.Do("esc") + Game.Do("client"));
    }

    [Fact]
    public void EscapeStopsFlightAndShowsTheMenuThenResumes()
    {
        var position = Fly("Vertical 1").position;
        Assert.Contains("cursor None, host shown End Host, client shown End Client, slider shown", Game.Do("esc") + Game.Do("30"));
        Assert.Equal(position, Game.Ship.transform.position);
        Assert.Contains("cursor Locked", Game.Do("esc"));
    }

    [Fact]
    public void SensitivityShowsAsPercentAndSetsPitchSpeed()
    {
        var slow = Fly("Mouse Y 1").forward.Y;
        // Load leaves the slider at 2, so sens 50 should pitch further over the same 30 frames.
        Assert.True(Fly("sens 50", "Mouse Y 1").forward.Y > slow && slow > 0);
        Assert.Equal("50%", GameManager.GetUIManager().sensText.text);
    }

    [Fact]
    public void HeldAxesMoveAndTurnTheShipAboutItsOwnAxes()
    {
        Assert.True(Fly("Vertical 1").position is { Z: > 0, X: 0 });
        Assert.True(Fly("Horizontal 1").position is { X: > 0, Z: 0 });
        Assert.True(Fly("Yaw 1").forward.X < 0);
        Assert.True(Fly("Mouse X 1").right.Y < 0);
    }

    [Fact]
    public void CameraFollowsTheRigThatEasesBehindTheShip()
    {
        var ship = Fly("Vertical 1", "Yaw 1");
        var rig = Game.Ship.cam;
        // The rig should trail its ideal spot behind the turning ship by between 0.01 and 1 unit
        // rather than sit exactly on it.
        Assert.InRange((ship.position + ship.rotation * Game.Ship.camOffset - rig.position).Length(), 0.01f, 1);
        Assert.Equal(rig.position, Camera.main.transform.position);
        Assert.True(Camera.main.transform.forward.X > rig.forward.X);
    }

    [Fact]
    public void CrosshairLiesOnTheCanvasWhereTheShipPoints()
    {
        var crosshair = Fly().GetComponent<SpaceshipController>().crosshairImage.transform;
        Assert.Same(GameManager.getInstance().canvas.transform, crosshair.parent);
        // With no turn, the ship's aim projects to the screen's centre column, 960, just below
        // mid-height 540.
        Assert.True(crosshair.position is { X: 960, Y: > 530 and < 540 });
        Game.Do("Yaw 1");
        Game.Do("60");
        Assert.True(crosshair.position.X < 959);
    }
}
