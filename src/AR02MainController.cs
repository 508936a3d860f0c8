/*
 * Shows the atom models the user picks: all five start on layer 8, and the toggles move checked
 * ones to layer 9, where rotateCenter spins them. A sixth toggle sends all of them back to layer
 * 8.
 */
using UnityEngine;

public class AR02MainController : MonoBehaviour {
	
	public UIToggle[] atomCheck;
	public GameObject[] atomModel;
	int index;
	public GameObject spinner;

	void Awake(){
		SetLayerRecursively(atomModel[0], 8);
		SetLayerRecursively(atomModel[1], 8);
		SetLayerRecursively(atomModel[2], 8);
		SetLayerRecursively(atomModel[3], 8);
		SetLayerRecursively(atomModel[4], 8);

	}

	void Start () {



		Time.timeScale = 1;
	
	}

	public void onAtom(){
		// reset rotation
		spinner.transform.rotation = Quaternion.identity;

		foreach(GameObject atom in atomModel){

			// Each model's name must be its index as digits, "0" to "4"; int.Parse throws on any
			// other name, and the parsed value picks both the toggle and the model.
			index = int.Parse(atom.gameObject.name);
			if(atomCheck[index].value){
				SetLayerRecursively(atomModel[index], 9);
			}

			else{
				SetLayerRecursively(atomModel[index], 8);
			}
		}

	}

	// reset
	public void onResetAtom(){

		// Toggle 5 is the reset switch and acts only while checked.
		if(atomCheck[5].value){

			SetLayerRecursively(atomModel[0], 8);
			SetLayerRecursively(atomModel[1], 8);
			SetLayerRecursively(atomModel[2], 8);
			SetLayerRecursively(atomModel[3], 8);
			SetLayerRecursively(atomModel[4], 8);
			

			// reset rotation
			spinner.transform.rotation = Quaternion.identity;
		}
	
	}

	/// <summary>Sets the layer of an object and all it's children recursively</summary>
	void SetLayerRecursively (GameObject obj, int newLayer)
	{
		// Sets the layer on obj and then, depth first, on every descendant; a null obj does
		// nothing.
		if (null == obj)
		{
			return;
		}
		obj.layer = newLayer;
		foreach (Transform child in obj.transform)
		{
			if (null == child)
			{
				continue;
			}
			SetLayerRecursively (child.gameObject, newLayer);
		}
	}
}
