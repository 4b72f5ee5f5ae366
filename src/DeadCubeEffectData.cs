/*
 * Holds the prefabs used when cubes are destroyed and hands itself to the injected CommandContext
 * once injection finishes.
 */
using DG.Tweening;
using Svelto.DataStructures;
using UnityEngine;

public sealed class DeadCubeEffectData : MonoBehaviour, IDependencyInjectable
{
	public GameObject deadCubePrefabPlayer;
	public GameObject debrisPrefabPlayer;

	public GameObject protoniumDestroy;
	public GameObject protoniumDestroy_E;
	public GameObject protoniumDestroy_N;

	/// <summary>
	/// Needs destructionManager to be injected already, since it is called right away.
	/// </summary>
	void IDependencyInjectable.OnDependenciesInjected()
	{
		destructionManager.ConfigureEffectData(this);
	}

    [Svelto.IoC.Inject]
    internal CommandContext destructionManager
    {
        private get { return _destructionManager; }
        set { _destructionManager = value; }
    }
    CommandContext _destructionManager;
}
