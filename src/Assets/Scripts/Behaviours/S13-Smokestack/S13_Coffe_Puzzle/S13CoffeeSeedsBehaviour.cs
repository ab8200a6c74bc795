/*
 * On load, shows every child renderer of this object if S13_COFFEE_SUPPLY is saved as set. This
 * restores the seed meshes that S13CoffeeSupplyBehaviour reveals.
 */
using UnityEngine;

[AddComponentMenu("Behaviours/S13-Smokestack/Coffee Puzzle/S13CoffeeSeedsBehaviour")]
public class S13CoffeeSeedsBehaviour : MonoBehaviour 
{
    private void Start ()
    {
        if (Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S13_COFFEE_SUPPLY))
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).GetComponent<MeshRenderer>().enabled = true;
            }
        }
    }
}
