/*
 * Runs an enemy tank's AI. Each LateUpdate finds the object named "TANK" and drives and turns
 * toward it while it is between minApproachDistance and the look range. Inside the attack range,
 * and unless reloading, it calls AttackPlease; Start picks the projectile and the ranges from this
 * object's tag. OnCollisionEnter lowers img's fill by projectile tag, and an EMPBlast hit sets
 * EMPHit, which halts chasing and firing until blackOutTime's timers run out. Update watches the
 * fill and breaks the tank apart at zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Threading;
using System.Collections;

public class shootAI : MonoBehaviour {

    public float fpsTargetDistance;
    public float enemyLookDistance;
    public float enemyMovementSpeed;
    /// <summary>
    /// Scales the Slerp step in lookAtPlayer; Start does not set it.
    /// </summary>
    public float damping;
    public float attackDistance;
    public Transform fpsTarget;
    public Rigidbody theRigidbody;
    GameObject prefab;
    public AudioSource iedExplode;
    
    public Transform turret;
    Vector3 ydamp;
    public bool isReloading;
    public float AISpeed;
    public GameObject bullet;
    public int hitCount;
    public healthscript hp;
    public Image img;
    public AudioSource engine;
    public AudioSource fire;
    float reloadTime;
    /// <summary>
    /// Closest distance the tank still drives toward; below 3 units it stops moving but may still
    /// fire.
    /// </summary>
    float minApproachDistance;
    iedScript ied;
    public GameObject[] parts;
    bool destroyed;
    bool EMPHit;
    /// <summary>
    /// Number of running blackOutTime timers; the stun ends only when it falls back to 0.
    /// </summary>
    int empTimers;
    public AudioSource destroy;
    public GameObject Target;
    public AudioSource blackout;
    public AudioSource sniperHit;
    Thread thrd;

    // Use this for initialization
    public void Start()
    {
        destroyed = false;
        prefab = Resources.Load("bullet") as GameObject;
        // Projectile spawn offset: 0.35 units up.
        ydamp.Set(0, 0.35f, 0);
        enemyLookDistance = 30.0f;
        enemyMovementSpeed = 20.0f;
        AISpeed = 5.0f;
        attackDistance = 4.0f;
        theRigidbody = GetComponent<Rigidbody>();
        isReloading = false;
        hitCount = 0;
        minApproachDistance = 3.0f;
        EMPHit = false;
        
        // The tag picks ammunition and ranges. The default keeps "bullet" with look 30 and attack
        // 4, and TANKEMP keeps those ranges with the EMP prefab. TANKMISSILE uses look 50 and
        // attack 20, and TANKFLAME uses look 30 and attack 15.
        if (gameObject.tag == "TANKEMP")
        {
            prefab = Resources.Load("EMP") as GameObject;
        }
        if(gameObject.tag == "TANKMISSILE")
        {
            prefab = Resources.Load("missileEnemy") as GameObject;
            enemyLookDistance = 50;
            attackDistance = 20;
        }

        if (gameObject.tag == "TANKFLAME")
        {
            prefab = Resources.Load("Flames") as GameObject;
            enemyLookDistance = 30;
            attackDistance = 15;
        }
        thrd = new Thread(Update);
    }

    // Update is called once per frame
    private void Update()
    {
        if (gameObject.tag == "TANKEMP")
        {
            // Clearing this every frame means an EMP tank's stun, set during the physics step, is
            // gone before LateUpdate reads it, so that tank keeps chasing and firing.
            EMPHit = false;
        }
        // On zero health the parts get colliders and 50-mass bodies to scatter, and the tank is
        // removed after 1 second; this runs once.
        if (img.fillAmount <= 0 && !destroyed)
        {
            destroyed = true;
            Destroy(gameObject.GetComponent<BoxCollider>());
            for (int i = 0; i < parts.Length; i++)
            {

                parts[i].AddComponent<BoxCollider>();
                parts[i].AddComponent<childDestroy>();

                Rigidbody r = parts[i].AddComponent<Rigidbody>();
                r.mass = 50.0f;
            }
            Destroy(GetComponent<BoxCollider>());
            // The object in Target is removed along with the tank.
            Destroy(Target);
            destroy.Play();
            Destroy(this.gameObject, 1);

        }


    }
    void LateUpdate()
    {
        // Looked up by name every frame; once "TANK" is gone there is nothing to chase or fire at.
        GameObject tank = GameObject.Find("TANK");
        if (!tank)
            return;
        fpsTarget = tank.transform;
        if (!(EMPHit || destroyed))
        {
            fpsTargetDistance = Vector3.Distance(fpsTarget.position, transform.position);
            // Example with default ranges: at 10 units the tank turns and closes in; at 2.5 units
            // it stands still but, being under the attack range of 4, keeps firing.
            if (fpsTargetDistance < enemyLookDistance && fpsTargetDistance >= minApproachDistance)
            {
                lookAtPlayer();
            }
           
            if (fpsTargetDistance < attackDistance && !isReloading)
            {
                AttackPlease();
               
            }
        }
     
    }

    void lookAtPlayer()
    {
        if (!EMPHit)
        {
            Quaternion rotation = Quaternion.LookRotation(fpsTarget.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
            // Moves straight at the target at AISpeed, 5 units per second, without overshooting;
            // LookAt then sets the final facing.
            transform.position = Vector3.MoveTowards(transform.position, fpsTarget.position, AISpeed * Time.deltaTime);
            transform.LookAt(fpsTarget);
        }
    }
    void AttackPlease()
    {
        if (!EMPHit)
        {
            fire.Play();
            // The projectile is created before the tag checks. Each branch below places it one
            // unit along the turret's negative forward axis and 0.35 up, then sends it that way at
            // 40 units per second.
            GameObject shootW = Instantiate(prefab);
            if (gameObject.tag == "TANKENEMY")
            {
                shootW.transform.position = transform.position - turret.forward + ydamp;
                Rigidbody rigi = shootW.AddComponent<Rigidbody>();
                rigi.useGravity = false;
                rigi.mass = 0.1f;
                // Reload per tag: 2 seconds for the default tank, 4 for missile and EMP tanks, and
                // 0.1 for the flame tank.
                reloadTime = 2.0f;
                rigi.velocity = -turret.forward * 40;
                StartCoroutine(reloadDelay(reloadTime));
            }

            if (gameObject.tag == "TANKMISSILE")
            {
                shootW.transform.position = transform.position - turret.forward + ydamp;
                Rigidbody rigi = shootW.AddComponent<Rigidbody>();
                rigi.useGravity = false;
                reloadTime = 4.0f;
                rigi.velocity = -turret.forward * 40;
                StartCoroutine(reloadDelay(reloadTime));
            }

            if (gameObject.tag == "TANKEMP")
            {
                shootW.transform.position = transform.position - turret.forward + ydamp;
                Rigidbody rigi = shootW.AddComponent<Rigidbody>();
                rigi.useGravity = false;
                reloadTime = 4.0f;
                rigi.velocity = -turret.forward * 40;
                StartCoroutine(reloadDelay(reloadTime));
            }

            if (gameObject.tag == "TANKFLAME")
            {
                shootW.transform.position = transform.position - turret.forward + ydamp;
                Rigidbody rigi = shootW.AddComponent<Rigidbody>();
                reloadTime = 0.1f;
                rigi.useGravity = false;
                rigi.mass = 0.1f;
                rigi.velocity = -turret.forward * 40;
                StartCoroutine(reloadDelay(reloadTime));
            }
        }
    }

    IEnumerator reloadDelay(float reloadTime)
    {
        // LateUpdate calls AttackPlease only while this is false, so one reload timer runs at a
        // time.
        isReloading = true;
        yield return new WaitForSeconds(reloadTime);
        isReloading = false;
    }

    /// <summary>
    /// EMP stun lasts 5.5 seconds from each hit; each new hit starts another timer, and the
    /// last one to end clears the stun.
    /// </summary>
    IEnumerator blackOutTime()
    {
        empTimers++;
        yield return new WaitForSeconds(5.5f);
        // Example: hits at 0 and 3 seconds start timers ending at 5.5 and 8.5 seconds; the first
        // leaves the count at 1, and the second brings it to 0 and ends the stun.
        if (--empTimers == 0)
            EMPHit = false;
    }
    private void OnCollisionEnter(Collision other)
    {
        // Damage comes off img's fill, which stays within 0..1. An IED empties it, bullets and
        // flames take 0.1, EMP 0.2, plasma 0.3, and missile and sniper shots 0.5; Update then
        // notices an empty bar.
        if (other.gameObject.tag == "IED")
        {
            img.fillAmount -= 1;
            iedExplode.Play();
            theRigidbody.AddForce(Vector3.up * 100);
        }
        if (other.gameObject.tag == "bullet")
        {
            // hitCount weighs hits: bullet and flame add 1, EMP 2, plasma 3 and missile 5; IED and
            // sniper hits add nothing.
            hitCount++;
            Debug.Log("lol");
            img.fillAmount -= 0.1f;
        }
        if (other.gameObject.tag == "EMPBlast")
        {
            hitCount += 2;
            Debug.Log("EMP Hit");
            EMPHit = true;
            blackout.Play();
            StartCoroutine(blackOutTime());
            img.fillAmount -= 0.2f;
            theRigidbody.AddForce(Vector3.up * 10);

        }
        if (other.gameObject.tag == "plasmaBullet")
        {
            hitCount += 3;
            Debug.Log("Plasma Hit");
            img.fillAmount -= 0.3f;
            // A small push along world X, scaled by the frame time.
            theRigidbody.AddForce(10 * Time.deltaTime, 0, 0);

        }

        if (other.gameObject.tag == "missile")
        {
            hitCount += 5;
            Debug.Log("Seeker hit");
            img.fillAmount -= 0.5f;
            theRigidbody.AddForce(10 * Time.deltaTime, 0, 0);
        }
        
        if(other.gameObject.tag == "flame")
        {
            hitCount++;
            Debug.Log("Flame Hit");
            img.fillAmount -= 0.1f;

        }

        if (other.gameObject.tag == "sniperBullet")
        {
            img.fillAmount -= 0.5f;
            theRigidbody.AddForce(Vector3.up * 100);
            sniperHit.Play();
        }
        if(other.gameObject.tag == "endCol")
        {
            // An "endCol" contact removes the tank at once, without the break-apart in Update.
            Destroy(this.gameObject);
        }
    }
}
