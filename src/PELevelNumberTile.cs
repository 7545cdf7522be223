/*
 * On Awake, finds this scene's name in the current level controller's platform list and activates
 * the matching number object: index 0 shows lvl_1 and index 11 shows lvl_12.
 */
using UnityEngine;

public class PELevelNumberTile : PEGameElement
{
    public GameObject lvl_1;
    public GameObject lvl_2;
    public GameObject lvl_3;
    public GameObject lvl_4;
    public GameObject lvl_5;
    public GameObject lvl_6;
    public GameObject lvl_7;
    public GameObject lvl_8;
    public GameObject lvl_9;
    public GameObject lvl_10;

    public GameObject lvl_11;
    public GameObject lvl_12;

    public void Awake()
    {
        var allLevelList = PEGameController.GetInstance().GetCurrentLevelController().GetPlatformList();

        var nameOfThisLevel = gameObject.scene.name;

        for(int index = 0; index < allLevelList.Length; index++)
        {
            // Matching is by scene name, and the first match returns, so later duplicates of the
            // name are ignored.
            if(allLevelList[index] == nameOfThisLevel)
            {
                switch (index)
                {
                    case 0: lvl_1.SetActive(true); break; 
                    case 1: lvl_2.SetActive(true); break;
                    case 2: lvl_3.SetActive(true); break;
                    case 3: lvl_4.SetActive(true); break;
                    case 4: lvl_5.SetActive(true); break;
                    case 5: lvl_6.SetActive(true); break;
                    case 6: lvl_7.SetActive(true); break;
                    case 7: lvl_8.SetActive(true); break;
                    case 8: lvl_9.SetActive(true); break;
                    case 9: lvl_10.SetActive(true); break;
                    case 10: lvl_11.SetActive(true); break;
                    case 11: lvl_12.SetActive(true); break;
                    // A match at index 12 or above activates nothing, and a scene missing from the
                    // list also leaves every number object hidden.
                    default: break;
                }

                return;
            }
        }
    }


    /// <summary>
    /// The number is chosen once in Awake, so there is nothing to set up here and RunAction ignores
    /// every action.
    /// </summary>
    public override void Initialize()
	{

	}

	public override void RunAction(PERenderAction action)
	{
	}

   }
