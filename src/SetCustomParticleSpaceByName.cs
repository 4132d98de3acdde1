/*
 * Makes the particle system simulate in the space of the active scene's first root object named
 * SpaceName, and leaves the settings unchanged when no such root exists.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(ParticleSystem))]
public class SetCustomParticleSpaceByName : MonoBehaviour
{
	public string SpaceName = "FloorsGroup";

	void Start ()
	{
		var particle = GetComponent<ParticleSystem>();
		// main is a struct view over the particle system, so assignments through it still apply.
		var main = particle.main;

		var targetObject = SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(x => x.name.Equals(SpaceName));

		if (targetObject == null)
			return;

		var target = targetObject.transform;

		if (target == null || !target)
			return;

		main.simulationSpace = ParticleSystemSimulationSpace.Custom;
		main.customSimulationSpace = target;
	}
}
