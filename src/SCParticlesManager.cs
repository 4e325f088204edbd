/*
 * A singleton holding three particle systems. Each Play method moves its system to the given
 * position and plays it; only the maker effect is shifted.
 */
using UnityEngine;
using UnityEngine.UI;

public class SCParticlesManager : MonoBehaviour
{
    public static SCParticlesManager Instance;

    [Header("Maker Collection Particles")]
    [SerializeField]
    private ParticleSystem MakerParticleSystem;

    [Header("Level Complete Particles")]
    [SerializeField]
    private ParticleSystem LevelCompleteParticleSystem;

    [Header("Bubble Particles")]
    [SerializeField]
    private ParticleSystem RipplesParticleSystem;

    /// <summary>
    /// Raises the maker effect 50 units on y. Example: a call at (10,20,0) plays at (10,70,0).
    /// </summary>
    Vector3 MakersParticlesOffSet = new Vector3(0, 50, 0);

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void PlayMakerCollectionParticles(Vector3 Position)
    {
        MakerParticleSystem.transform.position = Position + MakersParticlesOffSet;
        MakerParticleSystem.Play();
    }
    public void PlayLevelCompleteParticles(Vector3 Position)
    {
        LevelCompleteParticleSystem.transform.position = Position;
        LevelCompleteParticleSystem.Play();
    }
    public void PlayRipplesParticles(Vector3 Position)
    {
        RipplesParticleSystem.transform.position = Position;
        RipplesParticleSystem.Play();
    }
}
