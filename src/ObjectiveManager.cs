/*
 * Runs a scripted tutorial only on world 1, level 1; on any other level Start hides the "Tutorial"
 * object and destroys this component. On the first Update it calls the game manager's __Pause,
 * builds an ordered list of objectives tied to map blocks and UI buttons, and shows the first one.
 * On later frames it moves on when the current objective reports completion, and otherwise updates
 * it. Once the index passes the last objective, the tutorial object is hidden and this component
 * destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class ObjectiveManager : MonoBehaviour
{
    private Objective[] objectives;
    private bool objectivesStarted;
    /// <summary>
    /// Stays -1 until the first objective is shown; NextObjective raises it by one per step, so
    /// after the last of the 16 objectives it equals 16, the array length.
    /// </summary>
    private int index = -1;

    public void Start()
    {
        // Start runs before the first Update, so on other levels the objectives are never built.
        if(Constant.level != 1 || Constant.world != 1)
        {
            GameObject.Find("Tutorial").SetActive(false);
            Destroy(gameObject);
            return;
        }
        
    }

	public void Update ()
    {
        // The objectivesStarted flag keeps later frames from building the list again.
        if (!objectivesStarted)
        { 
            Constant.GetGameManager().__Pause();
            // Array order is the order the player must follow. The same block is first built on,
            // then selected. The same upgrade button appears twice, so it must be clicked twice.
            objectives = new Objective[]
            {
                new ObjectiveBuildTurret("Welcome to blah blah blah. The objective here is to blah blah blah. Let's build some turrets.", Constant.GetMap().GetBlock(new Vector3(6.3f, 0f, 7.0f))),
                new ObjectiveBuildTurret(string.Empty, Constant.GetMap().GetBlock(new Vector3(8.25f, 0f, 8.25f))),
                new ObjectiveBuildTurret("The yellow line, is the path our enemies will be taking, the longer the path is, the more time we have to shoot at them!", Constant.GetMap().GetBlock(new Vector3(8.25f, 0f, 7.25f))),
                new ObjectiveBuildTurret(string.Empty, Constant.GetMap().GetBlock(new Vector3(10.25f, 0f, 6.25f))),
                new ObjectiveBuildTurret(string.Empty, Constant.GetMap().GetBlock(new Vector3(10.25f, 0f, 7.25f))),
                new ObjectiveBuildTurret(string.Empty, Constant.GetMap().GetBlock(new Vector3(12.25f, 0f, 7.25f))),
                new ObjectiveBuildTurret("OK, One more turret just to be sure...", Constant.GetMap().GetBlock(new Vector3(12.25f, 0f, 6.25f))),
                new ObjectiveSelectTurret("OK now let's look at what these bad boys can do. Click on that turret.", Constant.GetMap().GetBlock(new Vector3(6.3f, 0f, 7.0f))),
                new ObjectiveSelectButton("Hit the question mark button, so we can get more info about it.", GameObject.Find("DynamicCanvas").transform.Find("EditPanel").Find("Spot_2").Find("InfoButton").GetComponent<Button>()),
                // Display text describing the stat page
                new ObjectiveSelectButton("Here you can see all the stats about a turret. It looks like it can use more damage... Let's see what we can do about it.", GameObject.Find("CloseInfoPanel").GetComponent<Button>()),
                new ObjectiveSelectButton("Click the upgrade button", GameObject.Find("DynamicCanvas").transform.Find("EditPanel").Find("Spot_3").Find("UpgradeButton").GetComponent<Button>()),
                new ObjectiveSelectButton("Click the upgrade button again", GameObject.Find("DynamicCanvas").transform.Find("EditPanel").Find("Spot_3").Find("UpgradeButton").GetComponent<Button>()),
                new ObjectiveSelectButton("Now let's see how much damage it does.", GameObject.Find("DynamicCanvas").transform.Find("EditPanel").Find("Spot_2").Find("InfoButton").GetComponent<Button>()),
                new ObjectiveSelectButton(string.Empty, GameObject.Find("CloseInfoPanel").GetComponent<Button>()),
                new ObjectiveSelectButton(string.Empty, GameObject.Find("DynamicCanvas").transform.Find("EditPanel").Find("Spot_4").Find("Close").GetComponent<Button>()),
                new ObjectiveSelectButton("OK you are on your own now. Click the play button when you are ready to begin.", GameObject.Find("PlayButton").GetComponent<Button>())
            };

            objectivesStarted = true;
            NextObjective();
            return;
        }

        // This check comes before objectives[index] is read, so the array is never indexed past
        // its end.
        if (objectives.Length == index)
        {
            GameObject.Find("Tutorial").SetActive(false);
            Destroy(gameObject);
            return;
        }

        // A finished objective is replaced in the same frame; the new one gets its first Update on
        // the next frame.
        if (objectives[index].IsCompleted())
        {
            NextObjective();
        }
        else
        {
            objectives[index].Update();
        }
	}

    public void NextObjective()
    {
        // The first call comes while index is -1 and no objective is active, so OnComplete is
        // skipped.
        if(index != -1)
        {
            objectives[index].OnComplete();
        }
        
        ++index;
        // When index reaches the length, nothing is indicated, and the next Update tears the
        // tutorial down.
        if (index < objectives.Length)
        {
            objectives[index].Indicate();
        }
    }
}
