/*
 * Rescales each new particle's velocity once so that its component toward edgeCenter equals its
 * original speed, letting particles fanned out at different angles reach a line across that
 * direction together.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleNormaliseTriangle : MonoBehaviour
{
    private ParticleSystem particleSys;
    private ParticleSystem.Particle[] particleList;
    public Transform edgeCenter;

    Vector3 centerDirection;

    void Awake()
    {
        particleSys = GetComponent<ParticleSystem>();
        particleList = new ParticleSystem.Particle[particleSys.main.maxParticles];
    }

    private void OnEnable()
    {
        centerDirection = edgeCenter.position - transform.position;
        centerDirection.z = 0;
        centerDirection.Normalize();
    }

    // Update is called once per frame
    void Update()
    {
        int count = particleSys.GetParticles(particleList);

        for (int i = 0; i < count; i++)
        {
            // A randomSeed of zero marks a particle already adjusted, so each particle is rescaled
            // only once.
            if (particleList[i].randomSeed == 0)
                continue;

            particleList[i].randomSeed = 0;

            float offsetVelocity = Vector3.Dot(centerDirection, particleList[i].velocity) / particleList[i].velocity.magnitude;

            // Dividing by the cosine keeps the speed along centerDirection; e.g. speed 2 at 60
            // degrees off becomes speed 4 with a component of 2.
            particleList[i].velocity /= offsetVelocity;

        }
        particleSys.SetParticles(particleList, count);
    }
}
