/*
 * Puts an arrow on tutorial props once their type becomes a target. A static list holds the
 * targeted types, and a static event announces them to every instance. Each instance subscribes in
 * Awake. It removes itself unless its root's name starts with "tutorial", and otherwise checks the
 * types already targeted. An instance reacts only to its own type, and it stops listening once it
 * has spawned its arrow.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropTutorialTargetable : MonoBehaviour {

    static List<PropType> targetedTypes;
    static public event System.Action<PropType> targetSelectedEvent;

    static public void clearTargets() {
        targetedTypes = new List<PropType>();
    }

    /// <summary>
    /// Adding a type that is already listed does nothing. A new type makes the event replay every
    /// listed type, newest first. For example, adding Copier to a list holding Monitor announces
    /// Copier, then Monitor.
    /// </summary>
    static public void setTargeting(PropType _type) {
        if (targetedTypes == null) {
            targetedTypes = new List<PropType> { _type };
        } else {
            if (targetedTypes.Contains(_type)) return;
            else targetedTypes.Add(_type);
        }
        if (targetSelectedEvent!= null) {
            int i = targetedTypes.Count - 1;
            while(i > -1) {
                targetSelectedEvent(targetedTypes[i]);
                --i;
            }
        }
    }

    PropType myType;
    GameObject arrowPrefab;

	void Awake () {
        if (arrowPrefab == null) arrowPrefab = (GameObject)Resources.Load("TutorialArrow/TutorialArrow");

        if (targetedTypes == null) clearTargets();

        PropTypeComponent p = gameObject.GetComponent<PropTypeComponent>();
        myType = p.myType; 

        // Removing the handler before adding it keeps a single subscription even if Awake runs
        // again.
        targetSelectedEvent -= checkIfTargeted;
        targetSelectedEvent += checkIfTargeted;

        // The self-removal happens at the end of the frame, and OnDestroy then drops the
        // subscription made above.
        if (!this.transform.root.name.ToLower().StartsWith("tutorial")) {
            Destroy(this);
        } else {

            switch (myType) {
                case PropType.FireExtinguisher:
                    PropHealth ph = gameObject.GetComponent<PropHealth>();
                    // The fire extinguisher stays invulnerable until checkIfTargeted reaches it.
                    ph.setInvulrable(true);
                    break;
                default:
                    PropHealth hp = gameObject.GetComponent<PropHealth>();
                    // Other props start at 60% of their maximum health, rounded. For example, a
                    // maximum of 70 gives 42.
                    if (hp != null) hp.currentHealth = Mathf.RoundToInt( hp.maxHealth * 0.6f);
                    break;
            }

            // Props that wake after targets were set catch up here.
            for (int i = targetedTypes.Count - 1; i> -1; i--) {
                checkIfTargeted(targetedTypes[i]);
            }
        }
	}

    void OnDestroy() {
        targetSelectedEvent -= checkIfTargeted;
    }
	
    private void checkIfTargeted(PropType _newTarget){
        if (myType != _newTarget) return;

        // The handler unsubscribes so that later announcements of the same type add no further
        // arrows.
        targetSelectedEvent -= checkIfTargeted;

        GameObject arrow = (GameObject)Instantiate(arrowPrefab, transform.position, arrowPrefab.transform.rotation);
        arrow.transform.parent = this.transform;

        // Walls get the arrow raised 5 units and turned -90 degrees about X. Cabinets and copiers
        // get it raised 3 units.
        switch (myType) {
            case PropType.DestroyableWall:
                arrow.transform.position += (Vector3.up * 5.0f);
                arrow.transform.rotation = Quaternion.Euler(new Vector3( -90, 0, 0));
                break;
            case PropType.Monitor:
                break;
            case PropType.FileCabinet:
            case PropType.Copier:
                arrow.transform.position += (Vector3.up * 3.0f);
                break;
            case PropType.FireExtinguisher:

                PropHealth ph = gameObject.GetComponent<PropHealth>();
                ph.setInvulrable(false);
                break;
        }
    }

}
