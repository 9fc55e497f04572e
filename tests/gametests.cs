/*
 * Drives the "lvlscene" game through the stub engine's frames and checks its traffic, road lines,
 * scenery, front car, jumps, lane switches, score display and game over with restart. xUnit makes
 * a new instance for each test, so the constructor reloads the scene every time and each test
 * starts from freshly built objects. The static Engine and lvlscene fields carry the shared state,
 * and Time.time keeps running across tests. Keys are passed only to the frame they are released
 * in: one frame with a key, then plain frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so that the tests, which share the engine's state, run one after another.
public class gametests
{
    /// <summary>
    /// Read once, just after the load; after a restart lvlscene.control points at a new script
    /// while this field keeps the old one, which gameoverandrestart relies on.
    /// </summary>
    readonly maincontrol control;

    public gametests()
    {
        // The Engine.Frame inside load carries out the load, so the constructor leaves a built
        // scene, with every object from the test before marked destroyed.
        lvlscene.load();
        control = lvlscene.control;
    }

    static void frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>
    /// Children come back in the order they were parented, which the tests take as the order of
    /// cars or lines along the road.
    /// </summary>
    static Transform[] children(GameObject parent) => parent.transform.Cast<Transform>().ToArray();

    // Runs frames until the condition holds, jumping every tenth frame to keep the game going.
    static void until(System.Func<bool> condition, bool jumping)
    {
        // Capped at 2000 frames, so a condition that never holds fails the assert below instead of
        // looping forever.
        for (int i = 0; i < 2000 && !condition(); i++)
            Engine.Frame(jumping && i % 10 == 0 ? new[] { KeyCode.Space } : new KeyCode[0]);
        Assert.True(condition());
    }

    [Fact]
    public void traffic()
    {
        var lane = control.carparentl2.GetComponent<cargenerator>();
        frames(20);
        var cars = children(control.carparentl2);
        Assert.Equal(lane.maxcars, cars.Length);
        Assert.Equal(lane.maxcars, lane.livecars);
        for (int i = 1; i < cars.Length; i++)
        {
            Assert.Equal(cars[i - 1].gameObject.GetComponent<carinfo>().carid + 1, cars[i].gameObject.GetComponent<carinfo>().carid);
            Assert.InRange(cars[i].position.z - cars[i - 1].position.z, 10f - lane.carappartchance * 20, 10f + lane.carappartchance * 20);
        }

        float lanez = lane.transform.position.z, carz = cars[0].position.z;
        Engine.Frame();
        // The lane object itself moves back by relspeed each frame, and its cars move with it
        // because positions are kept relative to the parent.
        Assert.Equal(lanez - lane.relspeed, lane.transform.position.z, 3);
        Assert.Equal(carz - lane.relspeed, cars[0].position.z, 3);

        var first = cars[0].gameObject;
        // Waits until the first car is destroyed, since a destroyed object converts to false at
        // the end of its frame.
        until(() => !first, true);
        // cars[0] is the destroyed car's transform; it was unparented with its world position
        // kept, so it still gives where the car was when it went.
        Assert.True(cars[0].position.z + first.GetComponent<carinfo>().farlifedistance < control.transform.position.z);
        Assert.Equal(lane.maxcars - 1, lane.livecars);
        Engine.Frame();
        Assert.Equal(lane.maxcars, lane.livecars);
        // The replacement car gets the next id, one past those already made.
        Assert.Equal(lane.maxcars + 1, children(control.carparentl2).Last().gameObject.GetComponent<carinfo>().carid);
    }

    [Fact]
    public void roadlines()
    {
        var generator = lvlscene.roadlines;
        frames(20);
        var lines = children(generator.gameObject);
        Assert.Equal(generator.maxlines, lines.Length);
        for (int i = 1; i < lines.Length; i++)
            Assert.Equal(generator.linedistance, lines[i].position.z - lines[i - 1].position.z, 3);

        float z = lines[0].position.z;
        Engine.Frame();
        Assert.Equal(z - control.speed, lines[0].position.z, 3);

        var first = lines[0].gameObject;
        until(() => !first, false);
        Assert.True(lines[0].position.z + first.GetComponent<roadlinelife>().distance < control.transform.position.z);
        Assert.Equal(generator.maxlines - 1, generator.livelines);
        Engine.Frame();
        lines = children(generator.gameObject);
        Assert.Equal(generator.maxlines, lines.Length);
        // Indexes from the end: the newest line sits linedistance behind the one before it.
        Assert.Equal(generator.linedistance, lines[^1].position.z - lines[^2].position.z, 3);
    }

    [Fact]
    public void environmentlines()
    {
        frames(40);
        var lines = children(lvlscene.environment.roadlineparent);
        Assert.Equal(lvlscene.environment.maxlines, lines.Length);
        var placed = lines.Select(line => line.position).ToArray();
        frames(40);
        // Once placed, the environment lines stay where they are.
        Assert.Equal(placed, lines.Select(line => line.position));
    }

    [Fact]
    public void frontcar()
    {
        var car = lvlscene.frontcar.transform;
        float start = car.position.z;
        for (int i = 0; i < 50; i++)
        {
            float z = car.position.z;
            Engine.Frame();
            Assert.InRange(car.position.z - z, -lvlscene.frontcar.vibration, lvlscene.frontcar.vibration);
        }
        // The movement stays within vibration each frame, yet the car has moved overall.
        Assert.NotEqual(start, car.position.z);
    }

    [Fact]
    public void jumps()
    {
        frames(2);
        for (int i = 1; i <= 4; i++)
        {
            Engine.Frame(KeyCode.Space);
            Engine.Frame();
            // Jumps one to three score 1, 2 and 3; the fourth lands on the next car, with carid 2,
            // and brings the score to 6.
            Assert.Equal(i < 4 ? i : 6, control.score);
            var info = control.car.GetComponent<carinfo>();
            Assert.Equal(i < 4 ? 1 : 2, info.carid);
            // Jumps step through points 1, 2 and 3, then point 0 of the next car, hence i % 4.
            Assert.Equal(info.point[i % 4].transform.position.z, control.hero.transform.position.z);
        }
        var point = control.car.GetComponent<carinfo>().point[0].transform.position;
        var hero = control.hero.transform.position;
        Assert.Equal(point.x, hero.x);
        // The hero stands on the point, raised by half its own height.
        Assert.Equal(point.y + control.hero.transform.lossyScale.y / 2, hero.y, 3);

        // The hero is placed before the key is read, so its z in that frame decides.
        int refused = 0;
        for (int i = 0; i < 100; i++)
        {
            int score = control.score;
            Engine.Frame(KeyCode.Space);
            bool past = control.hero.transform.position.z > control.farmovez;
            Assert.Equal(past, score == control.score);
            if (past) refused++;
            Engine.Frame();
        }
        Assert.True(refused > 0);
    }

    [Fact]
    public void laneswitch()
    {
        frames(2);
        foreach (var (lane, multiplier) in new[] { (control.carparentr1, 2), (control.carparentl1, 1) })
        {
            Engine.Frame(KeyCode.Z);
            var hero = control.hero.transform.position;
            // The nearest car is measured from where the hero stands after the Z frame; the switch
            // is checked after one more frame.
            var nearest = children(lane).OrderBy(car => Vector3.Distance(car.position, hero)).First();
            Engine.Frame();
            Assert.Same(nearest.gameObject, control.car);
            // Switching to r1 gives multiplier 2, and switching back to l1 gives 1.
            Assert.Equal(multiplier, control.multiplier);
            Assert.Equal(nearest.position.x, control.hero.transform.position.x);
        }
    }

    [Fact]
    public void hud()
    {
        var ui = control.maincanvas.GetComponent<mainui>();
        frames(2);
        Engine.Frame(KeyCode.Z);
        Engine.Frame(KeyCode.Space);
        Engine.Frame();
        // A single jump made at multiplier 2 gives a score of 2.
        Assert.Equal("2", ui.scoretext.text);
        Assert.Equal("Multiplier x2", ui.multipliertext.text);
        Assert.Equal("Jump +1", ui.forjumptext.text);
        Assert.Equal("Car jump +3", ui.fornextcartext.text);
    }

    [Fact]
    public void gameoverandrestart()
    {
        frames(2);
        Engine.Frame(KeyCode.Space);
        // R during play does not restart: the same control stays alive.
        Engine.Frame(KeyCode.R);
        Engine.Frame();
        Assert.Same(control, lvlscene.control);
        Assert.True(control.gameObject);

        // With no jumps the game ends on its own, and everything stops.
        until(() => control.gameflag == 0, false);
        Assert.True(control.hero.transform.position.z <= control.gameoverz);
        Assert.All(children(control.carparents), lane => Assert.Equal(0f, lane.gameObject.GetComponent<cargenerator>().relspeed));
        Assert.Equal(0f, control.speed);
        Assert.False(control.maincanvas.activeSelf);
        Assert.True(control.gameovercanvas.activeSelf);
        Assert.Equal("1", control.gameoverscoretext.text);
        Engine.Frame(KeyCode.Space);
        // A jump after game over adds nothing to the score.
        Assert.Equal(1, control.score);

        // R after game over reloads the scene at the end of that frame, which destroys the old
        // control and builds a fresh one.
        Engine.Frame(KeyCode.R);
        Assert.False(control.gameObject);
        Assert.NotSame(control, lvlscene.control);
        Assert.Equal(0, lvlscene.control.score);
        Assert.Equal(1, lvlscene.control.gameflag);
        Assert.True(lvlscene.control.maincanvas.activeSelf);
    }
}
