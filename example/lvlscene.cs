using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Stands in for the scene "lvlscene": makes its objects with the scripts from src/ and sets their
// fields as the scene does. Objects update and print in the order they are made.
public static class lvlscene
{
    public static maincontrol control;
    public static roadlinegenerator roadlines;
    public static envgenerator environment;
    public static frontcarsmovement frontcar;
    // The cars and the road move back together, by this much a frame.
    const float speed = 0.1f;

    // Registers the scene and loads it, as the engine does on start.
    public static void load()
    {
        SceneManager.builders["lvlscene"] = build;
        SceneManager.LoadScene("lvlscene", LoadSceneMode.Single);
        Engine.Frame();
    }

    static void build()
    {
        var carparents = make("carparents", 0, 0, 0, null);
        var l2 = lane("carparentl2", -4.5f, 0f, carparents);
        var l1 = lane("carparentl1", -1.5f, 0f, carparents);
        var r1 = lane("carparentr1", 1.5f, 5f, carparents);
        var r2 = lane("carparentr2", 4.5f, 5f, carparents);
        // Made after the lanes, so that in a frame it places the hero once the cars have moved.
        var controlcube = new GameObject("controlcube");
        control = controlcube.AddComponent<maincontrol>();
        control.speed = speed;
        control.wantedcarid = 1;
        control.carparents = carparents;
        control.carparentl2 = l2;
        control.carparentl1 = l1;
        control.carparentr1 = r1;
        control.carparentr2 = r2;
        foreach (Transform child in carparents.transform)
            child.gameObject.GetComponent<cargenerator>().carsample.GetComponent<carinfo>().controlcube = controlcube;
        control.hero = make("hero", -1.5f, 1.5f, 0, null);
        control.hero.transform.localScale = new Vector3(0.5f, 0.8f, 0.5f);

        roadlines = make("roadlines", 0, 0, 0, null).AddComponent<roadlinegenerator>();
        roadlines.controlcube = controlcube;
        roadlines.relativez = -20f;
        roadlines.roadlinesample = line("roadline", roadlines.gameObject);

        environment = make("environment", 0, 0, 0, null).AddComponent<envgenerator>();
        environment.roadlineparent = make("environmentlines", 0, 0, 0, null);
        environment.pos = new Vector3(-7f, 0, 0);
        environment.roadlinesample = line("environmentline", null);

        frontcar = make("frontcar", 0, 0.5f, 60f, null).AddComponent<frontcarsmovement>();
        frontcar.vibration = 0.05f;

        control.maincanvas = make("maincanvas", 0, 0, 0, null);
        var ui = control.maincanvas.AddComponent<mainui>();
        ui.controlcube = controlcube;
        ui.scoretext = text("score", control.maincanvas);
        ui.multipliertext = text("multiplier", control.maincanvas);
        ui.forjumptext = text("forjump", control.maincanvas);
        ui.fornextcartext = text("fornextcar", control.maincanvas);
        control.gameovercanvas = make("gameovercanvas", 0, 0, 0, null);
        control.gameoverscoretext = text("gameoverscore", control.gameovercanvas);
        control.gameovercanvas.SetActive(false);
    }

    static GameObject make(string name, float x, float y, float z, GameObject parent)
    {
        var obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y, z);
        if (parent) obj.transform.parent = parent.transform;
        return obj;
    }

    // A lane of cars at x, its first car carsdistance ahead of relativez; its car sample lies far behind.
    static GameObject lane(string name, float x, float relativez, GameObject carparents)
    {
        var lane = make(name, 0, 0, 0, carparents);
        var generator = lane.AddComponent<cargenerator>();
        generator.pos = new Vector3(x, 0, 0);
        generator.relativez = relativez;
        generator.relspeed = speed;
        generator.carsample = make("car", x, 0.5f, -100f, null);
        var info = generator.carsample.AddComponent<carinfo>();
        info.enabled = false;
        info.parent = lane;
        info.point = new GameObject[4];
        for (int i = 0; i < 4; i++)
            info.point[i] = make("point" + i, x, 1f, -101.5f + i, generator.carsample);
        return lane;
    }

    static GameObject line(string name, GameObject parent)
    {
        var sample = make(name, 0, 0.01f, -100f, null);
        var life = sample.AddComponent<roadlinelife>();
        life.enabled = false;
        life.controlcube = control.gameObject;
        life.parent = parent;
        return sample;
    }

    static Text text(string name, GameObject canvas)
    {
        return make(name, 0, 0, 0, canvas).AddComponent<Text>();
    }
}
