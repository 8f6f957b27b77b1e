/*
 * Places resolution particles evenly along x from 0 to 1, with red rising as x grows. Each frame
 * it moves the first particle back and forth between x 0 and 3.
 */
using UnityEngine;

public class ParticleTest : MonoBehaviour 
{
	ParticleSystem.Particle[] points;
	
	public int resolution = 10;
	
	private void Start () 
	{
		if (resolution < 10 || resolution > 100) 
		{
			Debug.LogWarning("Grapher resolution out of bounds, resetting to minimum.", this);
			resolution = 10;
		}
		
		points = new ParticleSystem.Particle[resolution];
		
		// A resolution of 10 gives a step of 1/9, so the last point lands at x 1.
		float increment = 1f / (resolution - 1);
		for (int i = 0; i < resolution; i++) 
		{
			float x = i * increment;
			points[i].position = new Vector3(x, 0f, 0f);
			points[i].color = new Color(x, 0f, 0f);
			points[i].size = 0.1f;
			points[i].velocity = Vector3.up;
		}
	}
	
	
	private void Update () 
	{
		points[0].position = new Vector3(Mathf.PingPong(Time.time, 3), 0, 0);
		particleSystem.SetParticles(points, points.Length);
	}
}
