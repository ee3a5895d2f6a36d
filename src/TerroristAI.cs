/*
 * Runs one enemy soldier through a NavMeshAgent and an Animator. Each frame, Update picks a
 * behaviour from the alert flag and the start and alert modes. The doIdle, doWalk, doRun and
 * doShoot helpers set the agent's speed and ease StateID toward 0, 1, 2 or 3, which Update feeds
 * to the animator. doShoot only raises CanFire, and FixedUpdate does the firing by raycasting from
 * the muzzle to the player. ApplyDamage lowers Health and alerts the soldier; at zero health,
 * OnDead spawns a ragdoll or plays a death animation and reports the kill to GameManager.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using lansaLor;
using Greyman;

public class TerroristAI : MonoBehaviour
{
    public NavMeshAgent agent;
    public bool canChangeDress = false;
    public Material BodyMat;
    public Texture[] Uniforms;
    public GameObject model, gunModel, muzzle, BulletEffect;
    public Animator animator;
    public Transform wayPoints;
    /// <summary>
    /// While true, Update halts the agent and skips all behaviour, and FixedUpdate stops firing; it
    /// is set from outside through setFreez.
    /// </summary>
    public bool CanFreez = false;
    public StartBehave _StartBehave = StartBehave.IDLE;
    public AlertBehave _AlertBehave = AlertBehave.WAYPOINTS;
    public List<Transform> totalWaypoints = new List<Transform>();
    /// <summary>
    /// World positions of the waypoint children, copied as values in Start, so moving those
    /// transforms later does not change the route; indexOfPosition indexes this list.
    /// </summary>
    public List<Vector3> _totalWaypoints = new List<Vector3>();
    public float StayTime = 5f;
    public float ShootingDistance = 5f;
    public float ShootTime = 3f;
    public float FireRate = 0.3f;
    public float ReloadTime = 5f;
    public float Health = 100f;
    public bool isAlerted = false;
    public bool canAlertOther = false;
    /// <summary>
    /// Adds up fixed-step time while the player is in the line of fire; at FireRate 0.3, a shot
    /// comes each 0.3 s of clear sight, a little over three per second.
    /// </summary>
    float _fireRateCounter = 0f;
    float _reloadCounter = 0f;
    public bool isDead = false;
    public Transform PlayerTarget;
    /// <summary>
    /// Blend value sent to the animator's "State_ID" float: 0 idle, 1 walk, 2 run, 3 shoot.
    /// </summary>
    public float StateID = 0f;
    bool CanFire = false;
    RaycastHit OnHit;
    public AudioClip FireSound;
    public AudioClip[] AlertDialogues;
    AudioSource Audios;
    float pointFinder;
    public GameObject DeadBody;
    public bool RagdollDeaTh = false;
    public float speedOfchange = 2f;
    public bool isRandom = false;
    public float walkSpeed = 1.5f;
    public float runSpeed = 3.5f;
    public float PlayerDamageApply = 3.5f;
    public float hitForce = 25f;
    /// <summary>
    /// Current waypoint index; sequential patrol adds one and wraps to 0 after the last entry, e.g.
    /// with three waypoints 2 becomes 0.
    /// </summary>
    public int indexOfPosition = 0;
    float shootTimer = 0f;
    float stayTimer = 0f;
    /// <summary>
    /// Set to "Hitted_1" by ApplyDamage; Update compares the animator's current state with it, and
    /// OnDead resets the trigger by it.
    /// </summary>
    string hit = string.Empty;
    /// <summary>
    /// Last random point near the player chosen for FOLLOWER mode; Update compares the agent's
    /// destination with it to tell whether the agent is still heading there.
    /// </summary>
    Vector3 tempPose;
    public enum StartBehave
    {
        IDLE,WALKER
    }

    public enum AlertBehave
    {
        WAYPOINTS,FOLLOWER
    }

    public void setFreez(bool value)
    {
        CanFreez = value;
    }


    void Start()
    {
        // Children are taken in hierarchy order, which is the sequential patrol order; wayPoints
        // must be assigned.
        for (int i = 0; i < wayPoints.childCount; i++)
        {
            totalWaypoints.Add(wayPoints.GetChild(i));
        }
        if (totalWaypoints.Count > 0)
        {
            // With no child waypoints, positions already set in the inspector are kept; otherwise
            // they are replaced by the children's positions.
            _totalWaypoints.Clear();
            for (int i = 0; i < totalWaypoints.Count; i++)
            {
                _totalWaypoints.Add(totalWaypoints[i].position);
            }
        }
        // The flash starts hidden; FixedUpdate shows it only on a physics step where a shot fires.
        muzzle.SetActive(false);
        Audios = GetComponent<AudioSource>();
        if (canAlertOther)
        {
            // Soldiers flagged to alert others start alerted, subject to setAlert's own checks, so
            // they go after the player from the first frame.
            setAlert();
        }
        if (FindObjectOfType<OffScreenIndicator>())
        {
            // Registers this soldier with the off-screen indicator; OnDead removes the entry.
            FindObjectOfType<OffScreenIndicator>().AddIndicator(transform, 0);
           
        }
        if (canChangeDress)
        {
            // The integer Random.Range excludes its upper bound, so any entry can be picked;
            // Uniforms needs at least one texture.
            BodyMat.mainTexture = Uniforms[Random.Range(0, Uniforms.Length)];
        }
    }

    void doIdle()
    {
        StateID = Mathf.Lerp(StateID, 0, Time.deltaTime * speedOfchange);
        // The 0..0 range sets StateID to exactly 0 in this same call, whatever the lerp gave.
        StateID = Mathf.Clamp(StateID, 0, 0);
        // The speed check makes the stop run once per change of state, not every frame;
        // acceleration 100 and zero velocity halt the agent without drifting.
        if (agent.speed != 0f)
        {
            agent.speed = 0f;
            agent.acceleration = 100f;
            agent.Stop();
            agent.velocity = Vector3.zero;
        }
    }

    void doWalk()
    {
        // Each frame closes deltaTime × speedOfchange of the gap; at 60 fps with speedOfchange 2,
        // that is about 3.3 %, so from 0 the value first reaches about 0.033.
        StateID = Mathf.Lerp(StateID, 1, Time.deltaTime * speedOfchange);
        StateID = Mathf.Clamp(StateID, 0, 1);
        // The speed is compared, so agent settings change and Resume runs only once when walking
        // starts, e.g. coming from idle's speed 0.
        if (agent.speed != walkSpeed)
        {
            agent.speed = walkSpeed;
            agent.acceleration = 8f;
            agent.Resume();
        }
        // Only the visual model turns, toward the agent's desired velocity, at twice the blend
        // rate; the agent's own transform is left to the agent.
        Quaternion newRotation = Quaternion.LookRotation(agent.desiredVelocity);
        model.transform.rotation = Quaternion.Slerp(model.transform.rotation, newRotation, Time.deltaTime * speedOfchange * 2f);
    }

    /// <summary>
    /// Same as doWalk, but toward StateID 2 and runSpeed.
    /// </summary>
    void doRun()
    {
        StateID = Mathf.Lerp(StateID, 2, Time.deltaTime * speedOfchange);
        StateID = Mathf.Clamp(StateID, 0, 2);
        if (agent.speed != runSpeed)
        {
            agent.speed = runSpeed;
            agent.acceleration = 8f;
            agent.Resume();
        }
        Quaternion newRotation = Quaternion.LookRotation(agent.desiredVelocity);
        model.transform.rotation = Quaternion.Slerp(model.transform.rotation, newRotation, Time.deltaTime * speedOfchange * 2f);
    }

    void FixedUpdate()
    {
        if (CanFire && !CanFreez)
        {
            // Aims 0.5 units above the player's pivot.
            Vector3 rayDirection = PlayerTarget.position + new Vector3(0, 0.5f, 0) - muzzle.transform.position;
            // The ray reaches 100 units; a non-player collider in the way takes the hit, so no
            // damage is dealt through it.
            if (Physics.Raycast(muzzle.transform.position, rayDirection, out OnHit, 100f))
            {
                if (OnHit.collider.tag == "Player")
                {
                    Debug.DrawRay(muzzle.transform.position, rayDirection, Color.red);
                    // Inside FixedUpdate, Time.deltaTime is the fixed timestep, so the counter
                    // measures physics time.
                    _fireRateCounter += Time.deltaTime;
                    if (_fireRateCounter >= FireRate)
                    {
                        _fireRateCounter = 0f;
                        if (Audios)
                        {
                            Audios.PlayOneShot(FireSound);
                        }
                        muzzle.SetActive(true);
                        // Damage is applied by this direct call, whatever BulletEffect does.
                        PlayerTarget.GetComponent<FPSPlayer>().ApplyDamage(PlayerDamageApply,null,false);
                        // The effect direction gets 0 to 0.2 of random spread on x and z and a 0.5
                        // lift on y.
                        Vector3 _dir = rayDirection + new Vector3(Random.Range(0, 0.2f), 0.5f, Random.Range(0, 0.2f));
                        Instantiate(BulletEffect, muzzle.transform.position, Quaternion.LookRotation(_dir));
                    }
                    else
                    {
                        // Between shots the flash is hidden, so it shows for one physics step per
                        // shot.
                        muzzle.SetActive(false);
                    }
                }
            }
        }
        else
        {
            muzzle.SetActive(false);
        }
    }

    /// <summary>
    /// Picks a point within radius of the player in any direction, including vertically, and takes
    /// the NavMesh position found within radius of it; e.g. radius 8 gives a point up to 8 units
    /// from the player.
    /// </summary>
    Vector3 getRandomPoint(float radius)
    {
        Vector3 randomDirection = Random.insideUnitSphere * radius;
        randomDirection += PlayerTarget.position;
        NavMeshHit hit;
        NavMesh.SamplePosition(randomDirection, out hit, radius, 1);
        return hit.position;
    }

    void doReload()
    {

    }

    void doShoot(bool canShoot)
    {
        // CanFire is written on every call, so the doShoot(false) calls in other branches are what
        // stop FixedUpdate from firing.
        CanFire = canShoot;
        if (canShoot)
        {
            StateID = Mathf.Lerp(StateID, 3, Time.deltaTime * speedOfchange);
            StateID = Mathf.Clamp(StateID, 0, 3);
            Vector3 lookPos = PlayerTarget.position - transform.position;
            // The height difference is dropped so the model turns only about its vertical axis.
            lookPos.y = 0;
            Quaternion newRotation = Quaternion.LookRotation(lookPos);
            model.transform.rotation = Quaternion.Slerp(model.transform.rotation, newRotation, Time.deltaTime * speedOfchange * 2f);
            if (agent.speed != 0f)
            {
                agent.speed = 0f;
                agent.acceleration = 100f;
                agent.Stop();
                agent.velocity = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// After isAlerted is set, later calls do nothing, and no alert happens while GameManager's
    /// totalTarget equals 1. The player is looked up only when PlayerTarget is empty, and only then
    /// does FOLLOWER mode get its first random point.
    /// </summary>
    public void setAlert()
    {
        if (!isAlerted)
        {
            if (GameManager.instance.totalTarget != 1)
            {
                if (Audios)
                {
                    // AlertDialogues needs at least one clip whenever an AudioSource is present.
                    Audios.PlayOneShot(AlertDialogues[Random.Range(0, AlertDialogues.Length)]);
                }
                isAlerted = true;
                if (PlayerTarget == null)
                {
                    if (FindObjectOfType<FPSPlayer>())
                    {
                        PlayerTarget = FindObjectOfType<FPSPlayer>().gameObject.transform;
                        if (_AlertBehave == AlertBehave.FOLLOWER)
                        {
                            tempPose = getRandomPoint(8f);
                            if (agent.isActiveAndEnabled)
                            {
                                agent.SetDestination(tempPose);
                                if (agent.destination != tempPose)
                                {
                                    agent.SetDestination(tempPose);
                                }

                            }
                        }
                    }
                }
            }
        }
    }

    public bool getAlert()
    {
        return isAlerted;
    }

    public bool canAlertOthers()
    {
        return canAlertOther;
    }

    /// <summary>
    /// Damage after death is ignored. The killing hit reports "&lt;part&gt; Shot" to HitAnalyser. A
    /// hit also alerts the soldier and, unless it killed him, plays the hit reaction, so shooting an
    /// idle soldier wakes him.
    /// </summary>
    public void ApplyDamage(float _dmg, Vector3 _dir, string _hittedOn)
    {
        if (isDead)
        {
            return;
        }
        // E.g. Health 100 and three hits of 40 give 60, 20 and then -20, so the third hit calls
        // OnDead.
        Health -= _dmg;
        if (Health <= 0f)
        {
            OnDead(_dir);
            // Destroy is deferred to the end of the frame, so the lines after OnDead still run on
            // this object.
            isDead = true;
            if (FindObjectOfType<HitAnalyser>())
            {
                FindObjectOfType<HitAnalyser>().OnSetHit(_hittedOn + " Shot",23);
            }
        }
        if (!getAlert())
        {
            setAlert();
        }
        // The trigger is named even on the killing hit, so OnDead's earlier reset and this check
        // keep the hit reaction from playing over the death.
        hit = "Hitted_1";
        if (!isDead)
        {
            animator.SetTrigger(hit);
        }
    }

    /// <summary>
    /// Both branches remove the indicator and count the kill. The ragdoll branch spawns DeadBody at
    /// the model's pose, gives every rigidbody in it an impulse of dir × hitForce, and removes the
    /// soldier at the end of the frame. The other branch plays the "Dead" trigger and removes the
    /// soldier after 5 s.
    /// </summary>
    void OnDead(Vector3 dir)
    {
        if (FindObjectOfType<OffScreenIndicator>())
        {
            FindObjectOfType<OffScreenIndicator>().RemoveIndicator(transform);
        }
        if (RagdollDeaTh)
        {
            GameObject go = Instantiate(DeadBody, model.transform.position, model.transform.rotation);
            Transform[] childs = go.GetComponentsInChildren<Transform>();
            foreach (Transform child in childs)
            {
                if (child.gameObject.GetComponent<Rigidbody>())
                {
                    child.gameObject.GetComponent<Rigidbody>().AddForce((dir) * hitForce, ForceMode.Impulse);
                }
            }
            Destroy(gameObject);
        }
        else
        {
            // Clears a pending hit trigger so it cannot play in place of the death animation.
            animator.ResetTrigger(hit);
            animator.SetTrigger("Dead");
            Destroy(gameObject, 5f);
        }
        GameManager.instance.updateTerroristKills();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before the isDead check, so every soldier stops and stops firing once the game is
        // completed or failed.
        if (GameManager.instance.gameState == GameState.Completed || GameManager.instance.gameState == GameState.Failed)
        {
            isAlerted = false;
            doShoot(false);
            doIdle();
            agent.SetDestination(transform.position);
            muzzle.SetActive(false);
            return;
        }
        if (!isDead)
        {
            // The agent is held still while the hit state's normalized time is past 0.9, or while
            // frozen; StateID is not sent then.
            if ((animator.GetCurrentAnimatorStateInfo(0).IsName(hit) &&
              animator.GetCurrentAnimatorStateInfo(0).normalizedTime > .9f)||CanFreez)
            {
                if (agent.speed != 0f)
                {
                    agent.speed = 0f;
                    agent.velocity = Vector3.zero;
                    agent.acceleration = 100f;
                    agent.Stop();
                }
                return;
            }
            animator.SetFloat("State_ID", StateID);
            if (!isAlerted)
            {
                if (_StartBehave == StartBehave.IDLE)
                {
                    doIdle();
                }
                else if (_StartBehave == StartBehave.WALKER)
                {
                    // Below 0.5 remaining counts as arrived. The soldier idles for StayTime, then
                    // moves on; e.g. with three waypoints, sequential order goes 1, 2, 0. A random
                    // pick equal to the current destination skips SetDestination, so he waits
                    // another StayTime. At least one waypoint is needed.
                    if (agent.remainingDistance < 0.5f)
                    {
                        stayTimer += Time.deltaTime;
                        if (stayTimer >= StayTime)
                        {
                            stayTimer = 0f;
                            if (isRandom)
                            {
                                indexOfPosition = Random.Range(0, _totalWaypoints.Count);

                                if (agent.destination != _totalWaypoints[indexOfPosition])
                                {
                                    agent.SetDestination(_totalWaypoints[indexOfPosition]);
                                }
                            }
                            else
                            {
                                indexOfPosition++;
                                if (indexOfPosition >= _totalWaypoints.Count)
                                {
                                    indexOfPosition = 0;
                                }
                                if (agent.destination != _totalWaypoints[indexOfPosition])
                                {
                                    agent.SetDestination(_totalWaypoints[indexOfPosition]);
                                }
                            }
                        }
                        doIdle();
                    }
                    else
                    {
                        doWalk();
                    }
                }
            }
            else
            {
                // Alerted without a target: find the player, head for a random point near him, and
                // resume the normal logic next frame.
                if (PlayerTarget == null)
                {
                    if (FindObjectOfType<FPSPlayer>())
                    {
                        PlayerTarget = FindObjectOfType<FPSPlayer>().gameObject.transform;
                        tempPose = getRandomPoint(8f);
                        agent.SetDestination(tempPose);
                        if (agent.destination != tempPose)
                        {
                            agent.SetDestination(tempPose);
                        }
                    }
                    return;
                }
                if (_AlertBehave == AlertBehave.FOLLOWER)
                {
                    // Within ShootingDistance, e.g. 5 with the player 4 away: on arrival he shoots
                    // for ShootTime seconds, then relocates to a new point within 8 of the player.
                    // Outside it, e.g. the player 7 away, he runs straight at the player.
                    if (Vector3.Distance(PlayerTarget.position, transform.position) < ShootingDistance)
                    {
                        if (agent.remainingDistance < 1f)
                        {
                            shootTimer += Time.deltaTime;
                            if (shootTimer >= ShootTime)
                            {
                                shootTimer = 0f;
                                tempPose = getRandomPoint(8f);
                                agent.SetDestination(tempPose);
                                if (agent.destination != tempPose)
                                {
                                    agent.SetDestination(tempPose);
                                }
                            }
                            else
                            {
                                doShoot(true);
                            }
                        }
                        else
                        {
                            doRun();
                            doShoot(false);
                            // The agent snaps the destination onto the NavMesh, so it is compared
                            // with tempPose within the 1 unit that counts as near; only a
                            // destination elsewhere, such as the player, gets a new random point.
                            if (Vector3.Distance(agent.destination, tempPose) >= 1f)
                            {
                                tempPose = getRandomPoint(8f);
                                agent.SetDestination(tempPose);
                            }
                        }
                    }
                    else
                    {
                        doRun();
                        doShoot(false);
                        // The exact comparison repeats SetDestination while the player moves, so
                        // the chase follows him.
                        if (agent.destination != PlayerTarget.position)
                        {
                            agent.SetDestination(PlayerTarget.position);
                        }
                    }
                }
                else if (_AlertBehave == AlertBehave.WAYPOINTS)
                {
                    // ShootingDistance is not checked in this mode. At each waypoint he shoots for
                    // ShootTime whenever FixedUpdate's ray reaches the player, then runs to the
                    // next waypoint without firing.
                    if (agent.remainingDistance < 0.5f)
                    {
                        shootTimer += Time.deltaTime;
                        if (shootTimer >= ShootTime)
                        {
                            shootTimer = 0f;
                            if (isRandom)
                            {
                                indexOfPosition = Random.Range(0, _totalWaypoints.Count);

                                if (agent.destination != _totalWaypoints[indexOfPosition])
                                {
                                    agent.SetDestination(_totalWaypoints[indexOfPosition]);
                                }
                            }
                            else
                            {
                                indexOfPosition++;
                                if (indexOfPosition >= _totalWaypoints.Count)
                                {
                                    indexOfPosition = 0;
                                }
                                if (agent.destination != _totalWaypoints[indexOfPosition])
                                {
                                    agent.SetDestination(_totalWaypoints[indexOfPosition]);
                                }
                            }

                        }
                        else
                        {
                            doShoot(true);
                        }
                    }
                    else
                    {
                        doRun();
                        doShoot(false);
                    }
                }
            }
        }
    }


}
