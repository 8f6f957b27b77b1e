/*
 * Runs printer waves: Awake instantiates each machine prefab under the resource path at this
 * object, and each wave picks one at random and spawns a printer at each of its child points. When
 * the last tracked printer reports its death, the next wave starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PrinterJamLoader : MonoBehaviour {

	[SerializeField]
	GameObject printerPrefab;

	PrinterMachineItem[] spawnTargetMachine = null;

	List<PrinterJamItem> itemsToDestroy = null;

	string loadPath = "PrinterMachineTransforms";




	void Awake() {

		// instantiate children to position.
		loadTargetTransforms(loadPath);

		foreach (var target in spawnTargetMachine) {

			target.transform.position = transform.position;
			target.transform.parent = transform;
		}

		PrinterJamItem.destroyedItem += onPrinterDestroyed;
		itemsToDestroy = new List<PrinterJamItem>();
	}


	void loadTargetTransforms(string currentPath) {
		var loaderData = Resources.LoadAll(currentPath, typeof(GameObject));
		List<PrinterMachineItem> machines = new List<PrinterMachineItem>();

		foreach (var item in loaderData) {
			var instance = (GameObject)Instantiate((GameObject)item);
			machines.Add(instance.GetComponent<PrinterMachineItem>());
		}
			
		spawnTargetMachine = machines.ToArray();
	}


	
	void Start () {
		onPrintersDestroyed();
	}


	

	/// <summary>
	/// Remove ignores untracked items, but the count check still runs, so a report while nothing is
	/// tracked starts a wave.
	/// </summary>
	void onPrinterDestroyed(PrinterJamItem item) {
		itemsToDestroy.Remove(item);

		if (itemsToDestroy.Count == 0) {
			onPrintersDestroyed();

		}
	}

	void onPrintersDestroyed() {
		// Needs at least one loaded machine; Random.Range with ints excludes the upper bound.
		StartCoroutine(runSpanwers(spawnTargetMachine[Random.Range(0, spawnTargetMachine.Length)]));
	}

	void OnDestroy() {
		PrinterJamItem.destroyedItem -= onPrinterDestroyed;
	}

	void onGameEnd() {
		PrinterJamItem.destroyedItem -= onPrinterDestroyed;
		itemsToDestroy.Clear();
	}

	IEnumerator runSpanwers(PrinterMachineItem carusell) {
		// Blocked points may be skipped only with more than two points; a machine with two always
		// spawns at both.
		var allowedSkip = carusell.transform.childCount > 2;

		foreach (Transform t in carusell.transform) {
			if (t == carusell.transform)
				continue;;

			yield return new WaitForSeconds(0.01f);

			spawnPrinter(t.position, t.rotation, allowedSkip);
		}

		carusell.rotateToNext();

		// With every spot blocked nothing is tracked, so no destruction would start the next wave.
		if (itemsToDestroy.Count == 0)
			onPrintersDestroyed();
	}

	void spawnPrinter(Vector3 _spawnPosition, Quaternion _spawnRoation, bool allowedSkip) {

		if (allowedSkip) {
			var checkPosition = _spawnPosition;
			checkPosition.y = 3;
			// Probes a sphere of radius 3 at height 3 on layer 10 only (mask 1024).
			var invalidCollider = Physics.OverlapSphere(checkPosition, 3.0f, 1 << 10);

			if (invalidCollider != null && invalidCollider.Length > 0)
				return;
		}
		

	
		GameObject printer = (GameObject)Instantiate(printerPrefab, _spawnPosition, _spawnRoation);
		
		// Adds 10 units per second of downward velocity at once, whatever the mass.
		printer.rigidbody.AddForce(Vector3.down * 10, ForceMode.VelocityChange);
		
		printer.transform.parent = transform;

		// Keep tracks on the spawned items:
		itemsToDestroy.Add(printer.GetComponent<PrinterJamItem>());
	}
}
