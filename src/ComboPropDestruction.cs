/*
 * Counts destroyed props of one required type and fires a reward when the count is reached. Awake
 * sets a default requirement of 3 and subscribes addToCombo to the static BaseProp.PropDestroyed
 * event; setCombo then supplies the type, count and reward delegate. Each match either shows the
 * combo meter or, at the target, runs the reward, raises comboCompleteEvent and restarts the
 * count. OnDestroy unsubscribes, and OnExitIngame removes the component.
 */
using UnityEngine;

public class ComboPropDestruction : MonoBehaviour {
	//events
	public static event System.Action<ComboPropDestruction> comboCompleteEvent;
	
	//vars
	private System.Action rewardDelegate = null;
	[SerializeField] private GameObject meterPipPrefab = null;
	
	//props
	public PropType typeRequired { get; private set; }
	public int required { get; private set; }
	public int pickedUpAlready { get; private set; }
	
	#region -public-
	
	public void Awake() {
		required = 3;
		pickedUpAlready = 0;
		this.initialize();
	}
	
	//valid types: freezeObject,damageObject,sizeObject,speedObject
	public void setCombo(PropType _typeRequired, int _requirement , System.Action _rewardDelegate) {
		typeRequired = _typeRequired;
		required = _requirement;
		rewardDelegate = _rewardDelegate;
	}
	
	public void initialize() {
		// Removing before adding keeps the handler from being registered twice when initialize
		// runs again, so one destruction is never counted twice.
		BaseProp.PropDestroyed -= this.addToCombo;
		BaseProp.PropDestroyed += this.addToCombo;
	}
	
	#endregion
	#region -private-
	
	private void addToCombo(BaseProp _prop) {
		PropTypeComponent typeComponent = _prop.GetComponent<PropTypeComponent>();
		// Props without a PropTypeComponent never count toward any combo.
		if(typeComponent == null){
			return;
		}
		PropType type = typeComponent.myType;
		
		//process:
		if (this.typeRequired == type) {
			pickedUpAlready++;
			// With required 3, the first two matches show the meter at 1 of 3 and 2 of 3; the
			// third fires the reward and event, then resets to 0.
			if (pickedUpAlready >= required) {
				if (rewardDelegate != null) {
					rewardDelegate();
				}
				if (comboCompleteEvent != null) {
					comboCompleteEvent(this);
				}
				pickedUpAlready = 0;
			}
			else {
				SceneComboMeter.show(meterPipPrefab, _prop.transform.position, pickedUpAlready, required);
			}
		}
	}
	
	public void clear() {
		BaseProp.PropDestroyed -= this.addToCombo;
		rewardDelegate = null;
	}
	
	public void destroy() {
		Destroy(this);
	}
	
	#endregion
	#region --events--
	
	public void OnDestroy() {
		this.clear();
	}
	
	public void OnExitIngame() {
		this.destroy();
	}
	
	#endregion
}
