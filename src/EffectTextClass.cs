/*
 * Shows a floating text string near the object: trigger records the object's pose, creates the
 * string at the matching screen point and adds scale-in, shrink and fade tweens, then Update keeps
 * it placed until the lifetime runs out, when it removes the string and destroys the object.
 */
using UnityEngine;

public class EffectTextClass : MonoBehaviour {

	FontEngine fontEngine;
	int entityId=-1;

	float expirationTime;
	bool activated;
	float lifetime=5;

	public Color stringColor = new Color(1, 1, 1, 1);
	
	Vector3 position = Vector3.zero;
	Vector3 originPosition = Vector3.zero;
	Quaternion originalRotation = Quaternion.identity;
	 
	Vector3 positionFix = new Vector3(0.1f, 2, 0f);
	Vector3 rotationFix = new Vector3(-1, 0f, .3f);
	
	public float fontSize = 1;
	
	void Awake() {
		// Read once here, so T2D.fontEngine has to be assigned before this component wakes.
		fontEngine = T2D.fontEngine;
	}
	
	// Update is called once per frame
	void Update () {
		if (activated){
			if (Time.time > expirationTime){
				fontEngine.removeStringWithAnchor(entityId);
				activated = false;
				Destroy( gameObject );
			}
			else {
				// Uses the pose captured in trigger, so the text stays where the object was then,
				// even if the object moves.
				position = Camera.main.WorldToScreenPoint(originPosition + positionFix + originalRotation * rotationFix);
				// Moves the origin from the bottom-left corner to the screen centre: on a
				// 1920x1080 screen, pixel (960, 540) becomes (0, 0).
				position.x -= Screen.width * 0.5f;
				position.y -= Screen.height * 0.5f;
				position.z = 0;
				fontEngine.m_spriteEngine.setSpritePosition(entityId, position, false);
			}
		}
	}
	
	public void trigger(string _message){
		expirationTime = Time.time + lifetime;
		activated = true;
		
		originPosition = gameObject.transform.position;
		originalRotation = gameObject.transform.rotation;
		
		position = Camera.main.WorldToScreenPoint(originPosition + positionFix + originalRotation * rotationFix);
		position.x -= Screen.width * 0.5f;
		position.y -= Screen.height * 0.5f;
		position.z = 0;
		
		entityId = fontEngine.createString(_message, position,fontSize, FAlign.CENTER, FAlign.CENTER);
		
		fontEngine.setStringColor(entityId, stringColor);
		
		fontEngine.m_spriteEngine.addTweenToSprite(entityId, TweenProperty.child_and_local_scale, TweenStyle.linear, Vector3.one, new Vector3(0.6f, 0.6f, 0.6f), 0.5f, lifetime-0.5f);
		fontEngine.m_spriteEngine.addTweenToSprite(entityId, TweenProperty.alpha, TweenStyle.linear, Vector3.one, Vector3.zero, 0.5f, lifetime-0.5f);
		
		fontEngine.m_spriteEngine.addTweenToSprite(entityId, TweenProperty.child_and_local_scale, TweenStyle.out_bounce, Vector3.zero, Vector3.one, 0.5f, 0f);
	}
}
