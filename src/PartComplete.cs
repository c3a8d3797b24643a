/*
 * Writes the "Part N complete!" text on the pooled label that InGameUIManager.ShowPartComplete
 * spawns.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartComplete : MonoBehaviour {

    [SerializeField] 
    Text textPartComplete;

	//===================================
	// Public Methods
	//===================================

	public void ShowText(int partCount)
    {
        textPartComplete.text = string.Format ("Part {0} complete!", partCount);
    }
}
