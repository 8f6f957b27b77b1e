/*
 * Turns a bare prop into a working one by adding components and settings chosen by its PropType.
 * addComponents runs a fixed chain of steps. Each step is a switch on the type, and a type missing
 * from a switch gets nothing from that step. In the game's first rounds the prop also becomes a
 * tutorial target. In play mode the builder then removes itself, so it works once per object.
 */
using UnityEngine;


public class PropBuilder : MonoBehaviour {

	//This property only matters when this component is used in the editor, as the editor changes the prefab to this.
	public PropType propType;
	
	public void addComponents(){

		PropType pType = propType;
		//set type
		PropTypeComponent typeComponent = gameObject.AddComponent<PropTypeComponent>();
		// The type is kept on its own component so that later components, such as
		// PropTutorialTargetable, can read it after the builder is gone.
		typeComponent.myType = pType;

		//editor props doesn't have to change according to the proptype
		setLayer(pType);
		setHealth(pType);
		setDeathStyle(pType);
		setCollider(pType);
		// setRigidBody must run before setPhysicSettings, setMass and setDrag, because those steps
		// write to the Rigidbody it adds. setDrag also comes later so that its values replace the
		// default drag set here.
		setRigidBody(pType);
		setPhysicSettings(pType);
		setMass(pType);
        setDrag(pType);
		setScoreValue(pType);
		setTransformStaticness(pType);
        addBreakEffects(pType);
        addDamageParticles(pType);
		// PropTutorialTargetable reads PropTypeComponent and PropHealth in its Awake, which runs
		// inside AddComponent on an active object. So it must be added after those components
		// exist.
		if (SaveManager.loadValueInt("RoundCount") <= 1) {
		gameObject.AddComponent <PropTutorialTargetable>();
		}

		// Destroy is only allowed in play mode, so in the editor the builder stays on the object.
		if (Application.isPlaying) {
			Destroy(this); // This Component can actually destroy itself, which literally has the same effect as removing the Component using the Unity editor
		}
	}


	//Should anything become inflated on spawn
	void addInflationComponent(PropType _myPropType){
		switch(_myPropType){
			case PropType.PermanentWall:
			case PropType.PermanentPillar:
			case PropType.PermanentFloor:
			case PropType.DestroyableWall:

				break;
		}
	}

    /// <summary>
    /// Only the six listed types get a break effect. die picks Random.Range(min, max) pieces, with
    /// the upper bound excluded. For example, a table's limits of 2 and 4 give 2 or 3 pieces. On
    /// performance tier 1, setPieceLimits replaces the limits with 1 and 2, giving exactly one
    /// piece. Each piece name is the base plus 0 to 2, for example breakTable0.
    /// </summary>
    void addBreakEffects(PropType _myPropType) {
        PropBreakEffect breakEffect = null;
        switch (_myPropType) {
            case PropType.Table:
                breakEffect = gameObject.AddComponent<PropBreakEffect>();
                breakEffect.pieceObjectBase = "breakTable";
                breakEffect.setPieceLimits(2, 4);
                break;

            // Copiers reuse the server debris but spawn fewer pieces. Destroyable walls below
            // likewise reuse the table debris.
            case PropType.Copier:
                breakEffect = gameObject.AddComponent<PropBreakEffect>();
                breakEffect.pieceObjectBase = "breakServer";
                breakEffect.setPieceLimits(4, 7);
                break;

            case PropType.Server:
                breakEffect = gameObject.AddComponent<PropBreakEffect>();
                breakEffect.pieceObjectBase = "breakServer";
                breakEffect.setPieceLimits(5, 8);
                break;

            case PropType.Cubiclewall:
                breakEffect = gameObject.AddComponent<PropBreakEffect>();
                breakEffect.pieceObjectBase = "breakWall";
                breakEffect.setPieceLimits(2, 3); 
                break;
            
            case PropType.DestroyableWall:
                breakEffect = gameObject.AddComponent<PropBreakEffect>();
                breakEffect.pieceObjectBase = "breakTable";
                breakEffect.setPieceLimits(6, 7);
                break;

            case PropType.FileCabinet:
                // The subclass is assigned through the base-typed variable, so it shares the same
                // setup lines. Its die override can swap the debris for coins.
                breakEffect = gameObject.AddComponent<CustomFileCabinetBreakEffect>(); 
                breakEffect.pieceObjectBase = "breakCabin";
                breakEffect.setPieceLimits(3, 5);
                break;
        }
    }

    /// <summary>
    /// Types not listed here, such as keyboards, mice and permanent pieces, get no DamageParticles.
    /// Only destroyable walls pass true as the second argument.
    /// </summary>
    void addDamageParticles(PropType _myPropType) {
        switch (_myPropType) {
            case PropType.Computer:
            case PropType.Monitor:
            case PropType.Copier:
            case PropType.Watercooler:
                gameObject.AddComponent<DamageParticles>().setParticles(DamageParticles.ParticleType.White, false);
                break;

            case PropType.Table:
            case PropType.WoodChair:
                gameObject.AddComponent<DamageParticles>().setParticles(DamageParticles.ParticleType.Wood, false);
                break;
            case PropType.DestroyableWall:
                gameObject.AddComponent<DamageParticles>().setParticles(DamageParticles.ParticleType.Wood, true);
                break;
            
            case PropType.Cubiclewall:
                gameObject.AddComponent<DamageParticles>().setParticles(DamageParticles.ParticleType.Wall, false);
                break;

            case PropType.Server:
                gameObject.AddComponent<DamageParticles>().setParticles(DamageParticles.ParticleType.LightGrey, false);
                break;

            case PropType.Officechair:
            case PropType.FileCabinet:
                gameObject.AddComponent<DamageParticles>().setParticles(DamageParticles.ParticleType.Grey, false);
                break;
        }
    }

	/// <summary>
	/// Permanent pieces and fire extinguishers are marked static. setPhysicSettings also makes the
	/// fire extinguisher kinematic.
	/// </summary>
	void setTransformStaticness(PropType _myPropType){
		switch(_myPropType){
			case PropType.PermanentWall:
			case PropType.PermanentPillar:
			case PropType.PermanentFloor:
			case PropType.FireExtinguisher:
				gameObject.isStatic = true;
				break;
		}
	}

	/// <summary>
	/// Only these five types get a PropValue. Its default of 50 is overwritten here, and every
	/// other type has no score component at all.
	/// </summary>
	void setScoreValue(PropType _myPropType){
		PropValue propValue = null;
		switch(_myPropType){
			case PropType.Copier:
				propValue =	gameObject.AddComponent<PropValue>();
				propValue.setValue(5000);
				break;
			case PropType.Monitor:
				propValue = gameObject.AddComponent<PropValue>();
				propValue.setValue(300);
				break;
			case PropType.Watercooler:
				propValue = gameObject.AddComponent<PropValue>();
				propValue.setValue(400);
				break;
			case PropType.Server:
				propValue = gameObject.AddComponent<PropValue>();
				propValue.setValue(2000);
				break;	
			case PropType.FileCabinet:
				propValue = gameObject.AddComponent<PropValue>();
				propValue.setValue(250);
				break;	
		}
	}
	
	/// <summary>
	/// Uses the Rigidbody added by setRigidBody. The permanent types appear in none of the
	/// Rigidbody steps. That matters because they get no Rigidbody, and writing to a missing one
	/// would throw.
	/// </summary>
	void setMass(PropType _myPropType){
		switch(_myPropType){
			case PropType.Computer:
				rigidbody.mass = 50f;
				break;
			case PropType.Monitor:
				rigidbody.mass = 80f;
				break;

            case PropType.Copier:
                rigidbody.mass = 300f;
				break;
			case PropType.Server:
				rigidbody.mass = 300f;
				break;
			case PropType.FileCabinet:
				rigidbody.mass = 400f;
				break;
            case PropType.Keyboard:
				rigidbody.mass = 10;
				break;
            case PropType.Mouse:
				rigidbody.mass = 5;
				break;
            case PropType.Mousemat:
                rigidbody.mass = 3;
                break;

            case PropType.Table:
				rigidbody.mass = 50;
				break;
			case PropType.Cubiclewall:
				rigidbody.mass = 50;
				break;
			case PropType.Officechair:
			case PropType.WoodChair:
				rigidbody.mass = 15;
				break;
			case PropType.FireExtinguisher:
				rigidbody.mass = 5;
				break;
			case PropType.DestroyableWall:
				rigidbody.mass = 200;
				break;
			case PropType.Watercooler:
				rigidbody.mass = 100;
				break;	
		}
	}

    /// <summary>
    /// Small desk items get much higher drag than the default 0.1 and 0.2 from setRigidBody, so
    /// they settle quickly after being hit.
    /// </summary>
    void setDrag(PropType _proptype) {
        switch (_proptype) {
            case PropType.Mouse:
            case PropType.Mousemat:
                rigidbody.drag = 2.2f;
                rigidbody.angularDrag = 1.5f;
                break;
            case PropType.Keyboard:
                rigidbody.drag = 1.2f;
                rigidbody.angularDrag = 0.4f;
                break;
        }
    }

	/// <summary>
	/// These props are made kinematic and lose gravity, so forces and collisions don't move them.
	/// </summary>
	void setPhysicSettings(PropType _myPropType){
		switch(_myPropType){                
			case PropType.FireExtinguisher:
			case PropType.DestroyableWall:
				rigidbody.useGravity = false;
				rigidbody.isKinematic = true;
				break;
		}	
	}

	/// <summary>
	/// Every type not named here gets a Rigidbody, and the rigidbody property then finds the new
	/// component. Cubicle walls get higher linear drag and lower angular drag than the default.
	/// </summary>
	void setRigidBody(PropType _myPropType){
		switch(_myPropType){
			case PropType.PermanentWall:
			case PropType.PermanentPillar:
			case PropType.PermanentFloor: //Not needed, but let's be safe.
				//Do nothing, some might have single mesh
				break;
			case PropType.Cubiclewall:
				gameObject.AddComponent<Rigidbody>();
				rigidbody.drag = 0.5f;
				rigidbody.angularDrag = 0.1f;
				break;
			default:
				gameObject.AddComponent<Rigidbody>();
				rigidbody.drag = 0.1f;
				rigidbody.angularDrag = 0.2f;
				break;
		}
	}

    /// <summary>
    /// Tables, both chair types and the permanent floor get no BoxCollider here. Every other type
    /// gets one.
    /// </summary>
    void setCollider(PropType _myPropType) {
        switch (_myPropType) {
            //Ugly quickfix because i dunno what's failing
            //Possibly the order of the vertices in the collider due to simple to complex
            //converting
            //At the moment the props ,that are not allowed to have manual colliders or not having manual colliders in its model are:
            //  Tables to be able to be placed on avatoir roster, differing dimension in width
            //  OfficeChair and WoodenChair to be able to be placed in normal senarios, differing dimension in depth
            //  PermanentFloor to be able to walk, rotation on collider
            case PropType.Table:
            case PropType.Officechair:
            case PropType.PermanentFloor:
            case PropType.WoodChair:
                break;
            default:
				gameObject.AddComponent<BoxCollider>();
                break;
        }
    }

	/// <summary>
	/// Where the default label sits doesn't matter in C#. Every unlisted type gets SmokyDeath, and
	/// the permanent pieces get no death style.
	/// </summary>
	void setDeathStyle(PropType _myPropType){
		switch(_myPropType){
            default:
                gameObject.AddComponent<SmokyDeath>();
                break;
            case PropType.Computer:
			case PropType.Monitor:
			case PropType.Copier:
            case PropType.Server:
                gameObject.AddComponent<ExplosiveDeath>();
                break;
            case PropType.PermanentWall:
            case PropType.PermanentPillar:
            case PropType.PermanentFloor:
			    break;
            case PropType.FireExtinguisher:
				gameObject.AddComponent<NukeDeath>();
                break;
		}
	}

	
	/// <summary>
	/// Permanent pieces, keyboards, mice and mousemats get no PropHealth. Other code has to allow
	/// for it being missing.
	/// </summary>
	void setHealth(PropType _myPropType){
		switch(_myPropType){
            case PropType.Computer:
				gameObject.AddComponent<PropHealth>().setHealth(50);
                break;
            case PropType.Monitor:
				gameObject.AddComponent<PropHealth>().setHealth(50);
                break;
			case PropType.Copier:
				gameObject.AddComponent<PropHealth>().setHealth(100);
                break;
			case PropType.Server:
				gameObject.AddComponent<PropHealth>().setHealth(250);
                break;
			case PropType.FileCabinet:
				gameObject.AddComponent<PropHealth>().setHealth(100);
                break;
			case PropType.Table:
				gameObject.AddComponent<PropHealth>().setHealth(30);
				break;
			case PropType.Cubiclewall:
				gameObject.AddComponent<PropHealth>().setHealth(20);
				break;
			case PropType.Officechair:
			case PropType.WoodChair:
				gameObject.AddComponent<PropHealth>().setHealth(70);
				break;
			case PropType.FireExtinguisher:
				gameObject.AddComponent<PropHealth>().setHealth(20);
				break;
			case PropType.DestroyableWall:
				gameObject.AddComponent<PropHealth>().setHealth(200);
				break;
			case PropType.Watercooler:
				gameObject.AddComponent<PropHealth>().setHealth(70);
				break;
		}
	}
	
	/// <summary>
	/// Permanent pieces go to layer 12, destructible props to layer 13 along with a BaseProp, and
	/// small desk items to layer 14. Unlisted types keep their current layer. After the switch,
	/// PropLayeringObject records that layer and moves the whole hierarchy to layer 31 until
	/// activate is called.
	/// </summary>
	void setLayer(PropType _myPropType){
		switch(_myPropType){
            case PropType.PermanentWall:
            case PropType.PermanentPillar:
            case PropType.PermanentFloor:
				gameObject.layer = 12;
				break;
			case PropType.Computer:
			case PropType.Monitor:
			case PropType.Copier:
			case PropType.Server:
			case PropType.Table:
			case PropType.Cubiclewall:
			case PropType.Officechair:
			case PropType.FireExtinguisher:
			case PropType.DestroyableWall:
			case PropType.WoodChair:
			case PropType.Watercooler:
			case PropType.FileCabinet:
                gameObject.AddComponent<BaseProp>(); //Only instaciates the links to the scoremanager
                gameObject.layer = 13;
				break;
            case PropType.Keyboard:
            case PropType.Mouse:
            case PropType.Mousemat:
                gameObject.layer = 14;
                break;
		}
        gameObject.AddComponent<PropLayeringObject>().readLayer();
	}
}
