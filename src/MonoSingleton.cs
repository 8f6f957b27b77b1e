// Just add Instance as a base class and 
// not going to need to write any extra code.
// 
// public class SpaceShip : MonoSingleton <Spaceship>
//

using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour  {

    protected static T m_instance;

	protected MonoSingleton() {}

    /// <summary>
    /// Returns an existing instance or creates an object with T.
    /// </summary>
    public static T Instance {
		
		get {
			if (m_instance == null) {
				ensureInstance();
			}	
			return m_instance;
		}
	}

	public static void ensureInstance() {
		if (m_instance != null) {
			return;
		}

		var singleton = new GameObject();
		// AddComponent by type name only finds T if its class name matches its file name.
		var instance = (T)(object)singleton.AddComponent(typeof(T).Name);
		singleton.name = typeof(T).Name;
		// The created holder survives scene loads, so it is made once per run.
		DontDestroyOnLoad(singleton);
		m_instance = instance;
	}
}
