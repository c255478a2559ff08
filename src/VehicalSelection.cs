using UnityEngine;

public class VehicalSelection : MonoBehaviour {

	// The truck picked on the level-selection canvas, read by CanvasLS.GO.
	public int selectedCar;
}
