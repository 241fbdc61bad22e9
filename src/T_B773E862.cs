/// <summary>
/// Moves a particle system's particles as a small herd inside a cylinder or capsule around this
/// object, and makes the herd flee when the main character comes close and faces it. Once the
/// system holds its full particle count, each particle heads for its own random goal and picks a
/// new one on reaching or overshooting it. Being seen triggers a faster fleeing state, then a fled
/// state with shifted goals, until a random timer returns it to normal.
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.ParticleSystem))]
public class T_B773E862 : UnityEngine.MonoBehaviour
{
    public enum RegionType
    {
        kCylinder,
        kCapsule
    }

    private enum State
    {
        kNormal,
        kFleeing,
        kFled
    }

    public RegionType m_regionType;

    public float m_radius = 1.0f;
    public float m_height = 1.0f;

    public float m_speed = 1.2f;

    public UnityEngine.Transform m_fleePoint;

    private bool m_localSetupDone;

    private UnityEngine.ParticleSystem m_particleSystem;
    private UnityEngine.ParticleSystem.Particle[] m_particles;

    private UnityEngine.Vector3[] m_goalPosition;
    private float[] m_prevDistToGoalPos;

    private UnityEngine.Vector3 m_fleeVector = UnityEngine.Vector3.zero;
    private float m_infoRefreshTime = 8.0f;

    private float m_fleeTime;
    private float m_fleeingSpeed;

    private State m_state;

    private void LocalSetup()
    {
        if (m_localSetupDone)
        {
            return;
        }

        m_fleeingSpeed = m_speed;
        m_state = State.kNormal;

        if (m_particleSystem==null)
        {
            m_particleSystem = GetComponent<UnityEngine.ParticleSystem>();
        }

        // Setup waits until the system has spawned all its particles, so this check repeats every
        // frame until it passes.
        if (m_particleSystem.particleCount == m_particleSystem.maxParticles)
        {
            m_particles = new UnityEngine.ParticleSystem.Particle[m_particleSystem.maxParticles];
            m_particleSystem.GetParticles(m_particles);

            // Set before PrepareGoalPositions, which calls back into LocalSetup; the flag makes
            // that inner call return at once.
            m_localSetupDone = true;

            m_goalPosition = new UnityEngine.Vector3[m_particles.Length];
            m_prevDistToGoalPos = new float[m_particles.Length];

            PrepareGoalPositions();

            m_particleSystem.SetParticles(m_particles, m_particles.Length);
        }

        m_infoRefreshTime = 8.0f;

        if (m_fleePoint != null)
        {
            m_fleeVector = m_fleePoint.position - transform.position;

            // Converted to this object's local axes, the frame in which ChooseNewTargetPos builds
            // its offsets.
            m_fleeVector = transform.InverseTransformDirection(m_fleeVector);
        }
    }

    private UnityEngine.Vector3 ChooseNewTargetPos()
    {
        UnityEngine.Vector3 result = UnityEngine.Vector3.zero;

        if (m_regionType==RegionType.kCylinder)
        {
            // Cylinder: a point in a disc of m_radius, with height uniform over
            // -m_height/2..m_height/2; for height 4, y ranges over -2..2.
            var p = UnityEngine.Random.insideUnitCircle;
            p *= m_radius;
            var h = UnityEngine.Random.Range(-m_height, m_height);

            result.x = p.x;
            result.z = p.y;
            result.y = h * 0.5f;
        }
        else
        {
            // Capsule: a point in the unit sphere, raised or lowered by up to half of m_height.
            result = UnityEngine.Random.insideUnitSphere;

            var h = UnityEngine.Random.Range(-m_height, m_height);
            h *= 0.5f;

            result.y += h;
        }

        if (m_state==State.kFled)
        {
            result += m_fleeVector;
        }

        return result;
    }

    private void PrepareGoalPositions()
    {
        LocalSetup();

        if (m_localSetupDone)
        {
            for (int i = 0;i<m_particles.Length;++i)
            {
                ChooseNewTargetPos();

                // -1 is below any distance, so the next Update treats each particle as past its
                // goal and picks a new one.
                m_prevDistToGoalPos[i] = -1.0f;
            }
        }
    }

    private void Update()
    {
        var deltaTime = UnityEngine.Time.deltaTime;

        bool playerInLineOfSight = false;

        if (m_fleePoint!=null && T_A6E913D1.Instance!=null && T_A6E913D1.Instance.m_mainCharacter != null)
        {
            var mainCharacter = T_A6E913D1.Instance.m_mainCharacter.transform;

            var maxDimen = UnityEngine.Mathf.Max(m_radius, m_height);

            // Close means within 1.5 times the larger of radius and height, so 3 units for radius
            // 1 and height 2. Facing means the herd lies within 70 degrees of the character's
            // forward direction.
            if (UnityEngine.Vector3.Distance(mainCharacter.position, transform.position)<maxDimen*1.5f)
            {
                var angleToTarget = UnityEngine.Vector3.Angle(transform.position - mainCharacter.position, mainCharacter.forward);

                if (angleToTarget<70.0f)
                {
                    playerInLineOfSight = true;
                }                
            }
        }

        if (playerInLineOfSight)
        {
            if (m_state==State.kNormal)
            {
                m_state = State.kFleeing;
                m_fleeingSpeed = m_speed*2.5f;
                PrepareGoalPositions();
            }

            // Refreshed every frame the herd is seen, so the countdown starts only after the
            // character looks away.
            m_fleeTime = UnityEngine.Random.Range(4.5f, 8.0f);
        }
        else
        {
            if (m_state!=State.kNormal)
            {
                m_fleeTime -= deltaTime;

                if (m_fleeTime<=0.0f)
                {
                    m_state = State.kNormal;
                    PrepareGoalPositions();
                }
            }
        }

        m_infoRefreshTime -= deltaTime;

        // Keeps the value between 4 and 8 seconds: it counts down from 8, and on dropping to 3.98
        // it becomes 7.98. It is written into each particle's remaining lifetime, so the
        // particles' lifetime does not run out while this runs.
        if (m_infoRefreshTime < 4.0f)
        {
            m_infoRefreshTime += 4.0f;
        }

        LocalSetup();

        if (m_localSetupDone)
        {
            for (int i = 0; i<m_particles.Length; ++i)
            {
                m_particles[i].remainingLifetime = m_infoRefreshTime;

                UnityEngine.Vector3 toGoal = (m_goalPosition[i] - m_particles[i].position);

                if (toGoal.magnitude > m_prevDistToGoalPos[i] || toGoal.magnitude < 0.001f)
                {
                    // overshot the goal or reached it

                    if (m_state==State.kFleeing)
                    {
                        // The first particle to arrive ends the fleeing burst for the whole herd
                        // and restores normal speed.
                        m_state = State.kFled;
                        m_fleeingSpeed = m_speed;
                    }

                    m_goalPosition[i] = ChooseNewTargetPos();
                    toGoal = (m_goalPosition[i] - m_particles[i].position);
                }

                m_particles[i].position = (m_particles[i].position + (toGoal.normalized * m_fleeingSpeed * deltaTime));

                m_prevDistToGoalPos[i] = toGoal.magnitude;
            }

            m_particleSystem.SetParticles(m_particles, m_particles.Length);

        }
    }
}
