/*
 * Steers particles along a path through targetPoints. OnEnable turns each leg, from this object's
 * local position and then from point to point, into a unit direction and the time a particle at
 * the average start speed needs to cover it; Update looks up the leg that fits each particle's age
 * and turns its velocity that way while keeping its speed.
 */
using UnityEngine;
[ExecuteInEditMode]
public class ParticlePath : MonoBehaviour
{
    private ParticleSystem particleSys;
    private ParticleSystem.Particle[] particleList;
    public Transform[] targetPoints;

    Vector3[] targetDirection;
    float[] timeOffset; // the time it takes to reach the point

    void Awake()
    {
        particleSys = GetComponent<ParticleSystem>();
        particleList = new ParticleSystem.Particle[particleSys.main.maxParticles];

        targetDirection = new Vector3[targetPoints.Length];
        timeOffset = new float[targetPoints.Length];
    }

    private void OnEnable()
    {
        Vector3 tempSum = transform.localPosition;
        Vector3 direction;
        // The average of the start-speed range's minimum and maximum constants.
        float singleParticleSpeed = (particleSys.main.startSpeed.constantMin + particleSys.main.startSpeed.constantMax) / 2f;

        for(int i=0; i<targetPoints.Length; i++)
        {
            direction = targetPoints[i].localPosition - tempSum;
            direction.z = 0;
            targetDirection[i] = direction.normalized;
            // E.g. a leg 6 units long at average speed 3 takes 2 seconds.
            timeOffset[i] = direction.magnitude / singleParticleSpeed;

            tempSum = targetPoints[i].localPosition;
        }
    }

    // Update is called once per frame
    void Update()
    {
        int count = particleSys.GetParticles(particleList);

        for (int i = 0; i < count; i++)
        {
            Vector3 temp = particleList[i].velocity;
            Vector3 direction = getTargetDirection(particleList[i].startLifetime - particleList[i].remainingLifetime);

            // A near-zero 2D cross product means the velocity already lies along the leg, either
            // way, so the particle is left as it is.
            if (Mathf.Abs(temp.x * direction.y - temp.y * direction.x) < 0.0001f)
                continue;
            particleList[i].velocity = direction * temp.magnitude;
        }
        particleSys.SetParticles(particleList, count);
    }

    Vector3 getTargetDirection(float timeAlive)
    {
        for(int i = 0; i < targetDirection.Length; i++)
        {
            // Leg times are subtracted in turn until the age falls inside one; e.g. times 1 and 2
            // with age 1.5 select leg 1.
            timeAlive -= timeOffset[i];
            if(timeAlive < 0)
            {
                return targetDirection[i];
            }
        }
        // Particles older than the whole path keep the last leg's direction.
        return targetDirection[targetDirection.Length - 1];
    }
}
