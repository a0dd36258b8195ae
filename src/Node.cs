using UnityEngine;

public class Node : MonoBehaviour
{
    [SerializeField] GameObject towerPrefab;
    public bool isTowerPlaced;
    [SerializeField] Color defaultColor;
    [SerializeField] Color selectedNodeColor;
    

    private void Update()
    {
        // Runs every frame so that any node other than the selected one goes back to its default
        // colour.
        NodeNotSelected();
    }

    private void OnMouseOver()
    {
        // Only left clicks on nodes without a tower can select. Nodes with a tower can never be
        // selected again.
        if (Input.GetMouseButtonDown(0) && !isTowerPlaced) // If the tower has not been placed, allow building the tower by selecting a node (also contains tower)
        {
            SelectNode();
        }
        
    }


    public void PlaceTower(GameObject tower)
    {
        if (!isTowerPlaced) // If the tower is not placed, allow placing the tower
        {
            print("Placed Tower");
            // The tower is parented to the node, and keeping world position leaves it on the node
            // centre.
            Instantiate(tower, this.transform.position, Quaternion.identity).transform.SetParent(transform, true);
            // Set after instantiating, so one node can never hold two towers.
            isTowerPlaced = true; // Toggle the bool so we don't place another one, and our node color doesn't change again. We can change this later when we want to upgrade/sell tower
            // So maybe instead of bool, we can change the "how" we do this. Whether the node is selected, and tower is placed or not (we cannot place a new tower if the node is already selected by default, and TowerPlaced is false)
        }
    }

    // Keep the node selected if it is selected ONLY, and tower is NOT placed (so can see where towers can be placed)
    // When we instantiated a new tower and node is selected, it should stay 0,0,0 for OFFSET and 0,0,0 for ROTATION

    // Changed the logic so the node stays selected by default.
    void SelectNode()
    {
        // Selection stays on this node until another free node is clicked. Clicking empty space
        // does not clear it.
        GameManager.selectedNode = this; // Reset the selected node to this node. This is why the node stays selected when clicking elsewhere in the world.

        // The local is always null, so GetComponent runs on every call.
        Renderer renderer = null;

        if (renderer == null)
            renderer = GetComponent<Renderer>();

        if(GameManager.selectedNode == this)
        {
            // Accessing renderer.material makes a per-node material instance, so only this node
            // changes colour.
            renderer.material.color = selectedNodeColor; // Change the color of the node so we can see what our selection is *prettier
        }
    }


    void NodeNotSelected()
    {
        Renderer renderer = null;

        if (renderer == null)
            renderer = GetComponent<Renderer>();

        // Skips the write when the colour is already the default, which avoids touching the
        // material every frame.
        if (GameManager.selectedNode != this && renderer.material.color != defaultColor)
        {
            renderer.material.color = defaultColor; 

        }
    }
}
