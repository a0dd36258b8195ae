/*
 * Sells towers by copying the Inspector prices into a dictionary keyed by tower name at Start.
 * Each buy method checks three things in order: enough gold, a node selected in
 * GameManager.selectedNode, and no tower on that node yet. Only when all three pass does it place
 * the prefab on the node and take the price. A failed check just logs a message.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    [Header("Tower Prices")]
    [SerializeField] int lightTower;
    [SerializeField] int laserTower;
    [SerializeField] GameObject[] towers;
    [Header("Tower Price Dictionary")]
    [SerializeField] Dictionary<string, int> TowerPrices = new Dictionary<string, int>();

    private void Start()
    {
        AddTowerPricesToDictionary();
    }

    void AddTowerPricesToDictionary()
    {
        // Dictionary.Add throws on a duplicate key, so this must run only once, and a buy before
        // Start would not find the keys.
        TowerPrices.Add("LightTower", lightTower);
        TowerPrices.Add("LaserTower", laserTower);
    }


    public void BuyLightTower()
    {
        if(GameManager.Instance.Gold >= TowerPrices["LightTower"])
        {

            if(GameManager.selectedNode != null)
            {
                if(!GameManager.selectedNode.isTowerPlaced)
                {
                    // The light tower uses towers[0] and the laser tower uses towers[1], so the
                    // array order must match. Gold drops only after placement, for example 100
                    // gold minus a price of 40 leaves 60, and the Gold setter raises GoldChanged
                    // for the HUD.
                    GameManager.selectedNode.PlaceTower(towers[0]);
                    GameManager.Instance.Gold = GameManager.Instance.Gold - TowerPrices["LightTower"];

                }
                else
                {
                    Debug.Log("Tower is already placed on that node");
                }

            }
            else
            {
                Debug.Log("No node Selected");
            }
        }
        else
        {
            Debug.Log("Not enough gold");
        }
    }

    public void BuyLaserTower()
    {
        if (GameManager.Instance.Gold >= TowerPrices["LaserTower"])
        {

            if (GameManager.selectedNode != null)
            {
                if (!GameManager.selectedNode.isTowerPlaced)
                {
                    GameManager.selectedNode.PlaceTower(towers[1]);
                    GameManager.Instance.Gold = GameManager.Instance.Gold - TowerPrices["LaserTower"];

                }
                else
                {
                    Debug.Log("Tower is already placed on that node");
                }

            }
            else
            {
                Debug.Log("No node Selected");
            }
        }
        else
        {
            Debug.Log("Not enough gold");
        }
    }
}
