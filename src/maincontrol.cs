/*
 * While gameflag is 1, picks the hero's lane container from heroposx, tracks one car in it by
 * carid and each frame puts the hero on that car's point[heroposz]. Space steps the hero along the
 * car's points and on to the next car, adding score, and Z switches lanes. Cars keep sliding back,
 * so the hero does too; at gameoverz, gameover freezes everything and only R, which reloads
 * lvlscene, is read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class maincontrol : MonoBehaviour {
    // Car containers
    public GameObject carparentl1;
    public GameObject carparentl2;
    public GameObject carparentr1;
    public GameObject carparentr2;
    public GameObject carparents;
    public GameObject carparent;

    // Road lines container
    public GameObject lineparents;

    public GameObject hero;
    public GameObject car;
    GameObject tempcar;
    public int heroposz;
    public int heroposx = -1;
    /// <summary>
    /// This is the last heroposx handled; with the defaults both are -1, so the nearest-car search
    /// waits for the first lane change.
    /// </summary>
    int heroposxtemp = -1; // used for marking
    public int line;
    public int cartype;
    public int wantedcarid;

    public float speed;
    public float carrelativespeed;
    public float gameoverz = -10f;
    public float extradistance;
    public float renderbackdistance;
    public float farmovez = 50f;
    public int score;
    // 1 point for jump
    public int givescorejump = 1;
    // 3 points for next car jump
    public int givescorenextcar = 3;
    // multiplier for road: on the right side multiplied by 2
    public int multiplier = 1;

    public GameObject maincanvas;
    public GameObject gameovercanvas;
    public Text gameoverscoretext;

    public int gameflag = 1;
    // Update is called once per frame
    void Update () {
        if (gameflag == 1)
        {
            // Values of -2 and 2 pick the same containers as -1 and 1; the right side doubles all
            // points.
            if (heroposx == -1 || heroposx == -2)
            {
                carparent = carparentl1;
                multiplier = 1;
            }
            else
            if (heroposx == 1 || heroposx == 2)
            {
                carparent = carparentr1;
                multiplier = 2;
            }

            // On a lane change, the hero locks onto the car nearest to it in the new lane;
            // children farther than 10000 units are never chosen.
            if (heroposx != heroposxtemp)
            {
                heroposxtemp = heroposx;
                float distance = 10000.0f;
                foreach (Transform child in carparent.transform)
                {
                    float tempdist = Vector3.Distance(child.position, hero.transform.position);
                    if (tempdist < distance)
                    {
                        distance = tempdist;
                        tempcar = child.gameObject;
                    }
                }

                car = tempcar;
                wantedcarid = tempcar.GetComponent<carinfo>().carid;

            }
            else
            {
                // The tracked car is found again by id each frame; if none matches, car keeps its
                // last value, and a destroyed car tests false below.
                foreach (Transform child in carparent.transform)
                {
                    if (child.gameObject.GetComponent<carinfo>().carid == wantedcarid)
                    {
                        car = child.gameObject;
                    }
                }
            }

            if (car)
            {
                cartype = car.GetComponent<carinfo>().cartype;
                // point needs at least four entries, since heroposz cycles from 0 to 3; half the
                // hero's height is added so it stands on the spot.
                GameObject heroposition = car.GetComponent<carinfo>().point[heroposz];
                hero.transform.position = new Vector3(heroposition.transform.position.x,
                    heroposition.transform.position.y + (hero.transform.lossyScale.y / 2.0f),
                    heroposition.transform.position.z);

                if (Input.GetKeyUp("space"))
                {
                    if (hero.transform.position.z <= farmovez)
                    {
                        heroposz++;
                        // The fourth press moves to the next carid; for example, on the right lane
                        // a jump gives 1×2 = 2 points and a car jump gives 3×2 = 6.
                        if (heroposz >= 4)
                        {
                            wantedcarid++;
                            heroposz = 0;
                            score += givescorenextcar * multiplier;
                        }
                        else
                        {
                            score += givescorejump * multiplier;
                        }
                    }
                }

                if (Input.GetKeyUp(KeyCode.Z))
                {
                    // Only -1 and 1 swap; from -2 or 2, Z does nothing.
                    if (heroposx == -1)
                    {
                        heroposx = 1;
                    }
                    else
                    if (heroposx == 1)
                    {
                        heroposx = -1;
                    }
                }
            }

            if (hero.transform.position.z <= gameoverz)
            {
                gameover();
                // This is cleared after gameover so that gameover runs once.
                gameflag = 0;
            }
        }
        else
        if (gameflag == 0)
        {
            if (Input.GetKeyUp(KeyCode.R))
            {
                SceneManager.LoadScene("lvlscene", LoadSceneMode.Single);
            }
        }
    }

    void gameover()
    {
        foreach (Transform child in carparents.transform)
        {
            child.gameObject.GetComponent<cargenerator>().relspeed = 0.0f;
        }
        speed = 0.0f;

        maincanvas.SetActive(false);
        gameovercanvas.SetActive(true);
        gameoverscoretext.text = score.ToString();
    }
}
