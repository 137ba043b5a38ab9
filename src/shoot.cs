/*
 * Runs the player tank's weapons and health. It keeps seven ammo slots indexed by choice (the logs
 * name 0 bullet through 6 IED), and healthImage.fillAmount is the health bar. Update handles
 * per-frame input: Left Shift steps choice, Right Shift swaps the two cameras and a Space press
 * calls Fire. Update also keeps choice on a slot with ammo and handles death. Fire spawns the
 * current slot's projectile, and the shared reloadDelay flag gates EMP, seeker, plasma and IED.
 * OnCollisionEnter applies damage and pickups, LateUpdate caps each slot at maxammo, and an
 * enemyEMP hit freezes Update for five seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class shoot : MonoBehaviour {

    /// <summary>
    /// Holds the loaded "bullet" resource that slot 0 instantiates.
    /// </summary>
    GameObject prefab;
    GameObject missile;
    public Transform turret;
    /// <summary>
    /// Offset added to launch positions: 0.35 units straight up, set in Start.
    /// </summary>
    Vector3 ydamp;
    public GameObject bullet;
    public GameObject EMPshoot;
    public int hitCount;
    public Image healthImage;
    public Image slctd; 
    public AudioSource bulletAudio;
    public AudioSource missileAudio;
    public AudioSource plasmaAudio;
    public AudioSource a;
    public AudioSource tokenPick;
    public MissileBehaviour mb;
    public Text message;
    public Text ammoCount;
    public string str;
    public Transform reference;
    public GameObject canvas;
    public GameObject popUpText;
    public GameObject popUpText1;
    public Quaternion EMProt;
    /// <summary>
    /// Index of the selected slot, 0 to 6, or -1 while every slot is empty; Update, Fire and the UI
    /// all read it.
    /// </summary>
    public int choice;
    public AudioSource explodeIED;
    public bool canBeExploded;
    GameObject drone;
    GameObject shootW; 
    public Rigidbody self;
    bool blackoutHit;
    /// <summary>
    /// Set while a blackout timer is running, so Update starts only one blackoutTimeDelay per
    /// blackout.
    /// </summary>
    bool blackoutTimed;
    bool destroyed;
    /// <summary>
    /// One flag for all gated weapons: an IED drop's 5-second reload also blocks EMP, seeker and
    /// plasma shots until it ends.
    /// </summary>
    bool isReloading;
    bool isChanged;
    bool changeCam;
    /// <summary>
    /// Indexed by choice to show the selected weapon's icon, so it needs at least seven entries.
    /// </summary>
    public Sprite[] weapImg;
    public AudioSource plasmaAud;
    /// <summary>
    /// Two cameras toggled together by ChangeCam; while index 1 is enabled, Update also pins the
    /// tank.
    /// </summary>
    public Camera[] selCam;
    Rigidbody rb;
    ParticleSystem ps;
    public GameObject flameThrower;
    GameObject plasmaBullet;
    GameObject flame;
    bool iedActivated;
    GameObject flameThrowerMesh;
    public Transform meshTrans;
    /// <summary>
    /// Duration handed to reloadDelay; the sniper branch passes whatever value the last weapon
    /// left, 0 before any reload.
    /// </summary>
    float reloadTime;
    public AudioSource empAudio;
    public AudioSource blackout;
    touchIdentifier TI;
    public bool throwFire;
    public Transform turretPos;
    public GameObject sniperBullet;
    public bool sniperCanFire;
    GameObject IED;
    public Rigidbody rigid;
    public GameObject[] parts;
    /// <summary>
    /// Current and maximum rounds per slot; Start replaces both arrays with fresh seven-entry
    /// arrays, so values set before Start are lost.
    /// </summary>
    public int[] ammo;
    public int[] maxammo;
    public GameObject enemy;
    public GameObject indicator;
    public float minTargetDistance;
    public Transform finalTarget;
    public AudioSource destroy;
    public droneBehaviour droneref;
    public AudioSource sniperAudio;
    public GameObject smokeEffect;
    // Use this for initialization
    void Start()
    {
        // Start loadout: 30 of 40 bullets with every other slot empty; the caps are 15 EMP, 20
        // seeker, 20 sniper, 15 plasma, 50 flame and 10 IED.
        ammo = new int[7];
        maxammo = new int[7];
        ammo[0] = 30;
        maxammo[0] = 40;
        ammo[1] = 0;
        maxammo[1] = 15;
        ammo[2] = 0;
        maxammo[2] = 20;
        ammo[3] = 0;
        maxammo[3] = 20;
        ammo[4] = 0;
        maxammo[4] = 15;
        ammo[5] = 0;
        maxammo[5] = 50;
        ammo[6] = 0;
        maxammo[6] = 10;
        sniperCanFire = false;
        throwFire = false;
        isReloading = false;
        // Prefabs are loaded by name from Resources folders; Resources.Load returns null when no
        // asset has that name.
        flame = Resources.Load("Flames") as GameObject;
        prefab = Resources.Load("bullet") as GameObject;
        IED = Resources.Load("IED") as GameObject;
        EMPshoot = Resources.Load("EMPBlast") as GameObject;
        missile = Resources.Load("missile") as GameObject;
        drone = Resources.Load("sniperdrone") as GameObject;
        flameThrowerMesh = Resources.Load("mesh") as GameObject;
        plasmaBullet = Resources.Load("PlasmaBullet") as GameObject;
        sniperBullet = Resources.Load("SniperBullet") as GameObject;
        // rb and rigid refer to the same Rigidbody: rb is used for the camera pin, rigid for the
        // IED lift.
        rb = GetComponent<Rigidbody>();
        rigid = GetComponent<Rigidbody>();
        ydamp.Set(0, 0.35f, 0);
        hitCount = 0;
        str = " ";
        floatingTextControl.Initialize();
        choice = 0;
        isChanged = false;
        changeCam = false;
        // Looked up by object name, replacing any reference assigned before Start.
        flameThrower = GameObject.Find("FlameThrower");
        iedActivated = false;
        blackoutHit = false;
        // The bar starts full; a fillAmount of 1 is full health and 0 triggers death in Update.
        healthImage.fillAmount = 1;
    }

    // Update is called once per frame
    public void Update()
    {
        // The indicator is aimed only while an object named "body" exists, and then at the first
        // object tagged "body".
        if (GameObject.Find("body"))
        {
            indicator.transform.LookAt(GameObject.FindGameObjectWithTag("body").transform);
        }

        // While blackoutHit is set, input, firing and the death check are all skipped; the else
        // branch starts one five-second timer a blackout, which clears the flag.
        if (!blackoutHit)
        {
            // Refreshed each frame to some object tagged "bullet", or null when none exists.
            bullet = GameObject.FindGameObjectWithTag("bullet");
            if (changeCam)
            {
                changeCam = false;
            }
            // Health at or below zero drops the tank apart into physics pieces and removes it
            // after 2 seconds; this runs once.
            if (healthImage.fillAmount <= 0 && !destroyed)
            {
                destroyed = true;
                // The 2-second delay leaves time for the parts to fall and the destroy sound to
                // play.
                Destroy(this.gameObject, 2);
                for (int i = 0; i < parts.Length; i++)
                {
                    // Each part gets its own collider and a 50-mass body, so it drops and scatters
                    // under physics.
                    parts[i].AddComponent<BoxCollider>();
                    Rigidbody r = parts[i].AddComponent<Rigidbody>();
                    r.mass = 50.0f;
                }

                destroy.Play();
                Instantiate(Resources.Load("gameOverUI") as GameObject);
            }
            if (healthImage.fillAmount > 1)
            {
                healthImage.fillAmount = 1;
            }
            // Keeps choice within 0..6 before it indexes ammo and weapImg.
            if (choice > 6 )
            {
                choice = 0;
            }
            if (Input.GetKeyDown(KeyCode.LeftShift))
            {
                weaponChange();
            }

            // With every slot empty, choice becomes -1: nothing is selected or fired until a pickup
            // refills a slot and the skip below moves on from -1.
            if (ammo[0] <= 0 && ammo[1] <= 0 && ammo[2] <= 0 && ammo[3] <= 0 && ammo[4] <= 0 && ammo[5] <= 0 && ammo[6] <= 0)
            {
                choice = -1;
                ammoCount.text = "0";          
            }
            // Skips every empty slot in the same frame, so fire never finds an empty slot selected.
            else while (choice < 0 || ammo[choice] <= 0)
            {
                // Example: choice 2 with slots 2 and 3 empty and slot 4 holding ammo steps to 3,
                // then 4; from -1 it starts at 0. The else branch means some slot has ammo, so the
                // loop ends within seven steps.
                choice = (choice + 1) % ammo.Length;
            }
            if (Input.GetKeyDown(KeyCode.RightShift))
            {
                ChangeCam();  
                
            }
            // While the second camera is on, the tank is made kinematic with gravity off, so
            // physics no longer moves it.
            if (selCam[1].enabled)
            {
                rb.AddForce(Vector3.up * 10);
                rb.isKinematic = true;
                rb.useGravity = false;
            }
            // Running out of sniper rounds removes the drone tagged "sniper", so the next sniper
            // press spawns a new one.
            if (ammo[3] <= 0)
                Destroy(GameObject.FindGameObjectWithTag("sniper"));
            if (choice >= 0)
            {
                // Sprite and counter follow choice; with choice -1 the last sprite stays while the
                // count reads 0.
                slctd.sprite = weapImg[choice];
                ammoCount.text = ammo[choice].ToString();
            }
            if (isChanged)
            {
                // Runs only on the frame after weaponChange. With choice -1 the default branch
                // returns from Update, leaving isChanged set and skipping this frame's Space
                // handling.
                switch (choice)
                {
                    case 0:
                    Debug.Log("Switched to Bullet");
                    break;
                    case 1:
                    Debug.Log("Switched to EMP");
                    break;
                    case 2:
                    Debug.Log("Switched to Seeker");
                    break;
                    case 3:
                    Debug.Log("Switched to Sniper");
                    break;
                    case 4:
                    Debug.Log("Switched to Plasma Cannon");
                    break;
                    case 5:
                    Debug.Log("Switched to Flame Thrower");
                    break;
                    case 6:
                    Debug.Log("Switched to IED");
                    break;
                    default:
                    return;
                }
                isChanged = false;
            }

            // throwFire mirrors whether Space is held, from press to release.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                throwFire = true;
            }

            if (Input.GetKeyUp(KeyCode.Space))
            {
                throwFire = false;
               
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                
                // Fire runs once per press; the flame branch in Fire also needs Space or a touch
                // down, so each press sends one flame.
                Fire();
                
            }
        }
        else if (!blackoutTimed)
        {
            // The flag is set before the coroutine starts, so later frames of the same blackout
            // start no second timer.
            blackoutTimed = true;
            StartCoroutine(blackoutTimeDelay());

        }
    }
    public void Fire()
    {
        // Each case spends one round from its slot; choice -1 falls to default and fires nothing.
        switch (choice)
        {
            case 0:
                // Bullets have no reload gate, so every press fires while slot 0 has rounds.
                shootW = Instantiate(prefab);
                // Spawns one unit ahead along the turret and 0.35 above the tank, flying at 40
                // units per second without gravity.
                shootW.transform.position = transform.position + turret.forward + ydamp;
                shootW.transform.rotation = Quaternion.Euler(90, 0, 0);
                Rigidbody rigi = shootW.AddComponent<Rigidbody>();
                ammo[0]--;
                rigi.useGravity = false;
                rigi.velocity = turret.forward * 40;
                rigi.mass = 0.1f;
                bulletAudio.Play();
                break;
            case 1:
                if (!isReloading)
                {
                    shootW = Instantiate(EMPshoot);
                    shootW.transform.position = transform.position + turret.forward + ydamp;
                    // EMP: a 1-second reload through the shared isReloading flag.
                    reloadTime = 1.0f;
                    ammo[1]--;
                    // Stops this tank's BoxCollider from colliding with the capsule of the first
                    // object found tagged "EMPBlast", so the blast is not blocked by its shooter.
                    Physics.IgnoreCollision(GetComponent<BoxCollider>(), GameObject.FindGameObjectWithTag("EMPBlast").GetComponent<CapsuleCollider>());
                    StartCoroutine(reloadDelay(reloadTime));
                    empAudio.Play();
                }
                break;
            case 2:
                if (!isReloading)
                {
                    shootW = Instantiate(missile);
                    rigi = shootW.AddComponent<Rigidbody>();
                    shootW.transform.position = transform.position + turret.forward + ydamp;
                    rigi.useGravity = false;
                    ammo[2]--;
                    // The seeker leaves at 10 units per second, with a 0.5-second reload.
                    rigi.velocity = turret.forward * 10;
                    Physics.IgnoreCollision(GetComponent<BoxCollider>(), GameObject.FindGameObjectWithTag("missile").GetComponent<CapsuleCollider>());
                    reloadTime = 0.5f;
                    StartCoroutine(reloadDelay(reloadTime));
                }
                break;
            case 3:
                // With no drone present, one is spawned drifting forward at 1 unit per second with
                // Y rotation frozen. If its prefab carries the "sniper" tag, the check below finds
                // it in this same call and fires the first shot too.
                if (!GameObject.FindGameObjectWithTag("sniper"))
                {
                    shootW = Instantiate(drone);
                    rigi = shootW.AddComponent<Rigidbody>();
                    shootW.transform.position = transform.position + turret.forward + ydamp;
                    rigi.useGravity = false;
                    rigi.velocity = turret.forward * 1;
                    rigi.constraints = RigidbodyConstraints.FreezeRotationY;
                    StartCoroutine(reloadDelay(reloadTime));
                    sniperCanFire = true;
                }
                if (GameObject.FindGameObjectWithTag("sniper"))
                {
                    // Each shot costs a sniper round and is not gated by isReloading.
                    ammo[3]--;
                    Debug.Log("Sniper spawned");
                    GameObject snipBullet = Instantiate(Resources.Load("SniperBullet") as GameObject);
                    rigi = snipBullet.AddComponent<Rigidbody>();
                    rigi.useGravity = false;
                    // The shot starts at the object named "tankdamppos", faces
                    // droneBehaviour.target and flies at 40 units per second.
                    snipBullet.transform.position = GameObject.Find("tankdamppos").transform.position;
                    snipBullet.transform.LookAt(droneBehaviour.target);
                    rigi.velocity = snipBullet.transform.forward * 40;
                    sniperAudio.Play();
                }
                break;
            case 4:
                if (!isReloading)
                {
                    shootW = Instantiate(plasmaBullet);
                    rigi = shootW.AddComponent<Rigidbody>();
                    // Plasma: a 0.7-second reload and 30 units per second, with Y rotation frozen.
                    reloadTime = 0.7f;
                    ammo[4]--;
                    plasmaAud.Play();
                    shootW.transform.position = transform.position + turret.forward + ydamp;
                    rigi.useGravity = false;
                    rigi.velocity = turret.forward * 30;
                    rigi.constraints = RigidbodyConstraints.FreezeRotationY;
                    StartCoroutine(reloadDelay(reloadTime));
                    sniperAudio.Play();

                }
                break;
            case 6:
                if (!isReloading)
                {
                    shootW = Instantiate(IED);
                    rigi = shootW.AddComponent<Rigidbody>();
                    reloadTime = 5f;
                    ammo[6]--;
                    // The IED is dropped 1.8 units behind the turret and falls under gravity; it
                    // has a 5-second reload, and activateTime sets iedActivated 0.4 seconds later.
                    shootW.transform.position = transform.position - (turret.forward * 1.8f);
                    rigi.useGravity = true;
                    StartCoroutine(reloadDelay(reloadTime));
                    StartCoroutine(activateTime());
                }
                break;
            default:
                break;
        }
        switch (choice)
        {
            case 5:
                // Flame shots need Space held or any touch. At 100 units per second, continuous
                // collision detection keeps the small body from passing through thin colliders in
                // one physics step.
                if (Input.GetKey(KeyCode.Space) || Input.touchCount > 0)
                {
                    shootW = Instantiate(flame);
                    bulletAudio.Play();
                    shootW.transform.position = transform.position + turret.forward + ydamp;
                    // This local rb hides the rb field inside this case.
                    Rigidbody rb = shootW.AddComponent<Rigidbody>();
                    rb.useGravity = false;
                    ammo[5]--;
                    rb.mass = 0.1f;
                    rb.velocity = turret.forward * 100;
                    rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
                    shootW.transform.rotation = transform.rotation;
                    
                }
                break;
            default:
                break;
        }
    }

    IEnumerator blackoutTimeDelay()
    {
        // After 5 seconds both blackout flags clear, so Update resumes input, and self's mass is
        // set to 1.
        yield return new WaitForSeconds(5);
        blackoutHit = false;
        blackoutTimed = false;
        self.mass = 1.0f;
    }
    void LateUpdate()
    {
        // Example: 30 bullets plus a 20-round token gives 50, which is cut back to the cap of 40
        // at the end of that frame.
        for (int i = 0; i < ammo.Length; i++)
        {
            if (ammo[i] > maxammo[i])
            {
                ammo[i] = maxammo[i];
            }
        }
    }

    public void ChangeCam()
    {
        // Toggling both swaps which camera is on when exactly one was enabled; if both start
        // equal, they stay equal.
        selCam[0].enabled = !selCam[0].enabled;
        selCam[1].enabled = !selCam[1].enabled;

    }
    IEnumerator reloadDelay(float rt)
    {
        // Sets the shared flag for rt seconds; the Fire branches that check it stay blocked until
        // the wait ends.
        isReloading = true;
        yield return new WaitForSeconds(rt);
        isReloading = false;

    }
    IEnumerator activateTime()
    {
        yield return new WaitForSeconds(0.4f);
        // iedActivated is set 0.4 seconds after a drop and cleared when this tank hits an IED.
        iedActivated = true;
    }

    public void OnCollisionEnter(Collision other)
    {
        // Damage comes off the bar's fill: 0.05 per bullet or flameS hit (20 hits from full), 0.01
        // per flame, 0.3 per IED, 0.2 per missile and 0.2 per enemy EMP.
        if (other.gameObject.tag == "bullet" || other.gameObject.tag == "flameS")
        {
            Debug.Log("You got a hit!");
            healthImage.fillAmount -= 0.05f;
            Instantiate(popUpText);
        }

        // Pickups are matched by the clone's exact object name; each adds rounds to one slot, and
        // LateUpdate trims any excess over maxammo.
        if (other.gameObject.name == "token_art(Clone)")
        {
            tokenPick.Play();
            ammo[0] += 20;
        }
        if (other.gameObject.name == "token_emp(Clone)")
        {
            tokenPick.Play();
            ammo[1] += 5;
        }
        if (other.gameObject.name == "token_seeker(Clone)")
        {
            tokenPick.Play();
            ammo[2] += 6;
        }
        if (other.gameObject.name == "token_sniper(Clone)")
        {
            tokenPick.Play();
            ammo[3] += 6;
        }
        if (other.gameObject.name == "tokens_plasma(Clone)")
        {
            tokenPick.Play();
            ammo[4] += 6;
        }
        if (other.gameObject.name == "token_flame(Clone)")
        {
            tokenPick.Play();
            ammo[5] += 30;
        }
        
        if (other.gameObject.name == "tokens_mine(Clone)")
        {
            tokenPick.Play();
            ammo[6] += 3;
        }
        if (other.gameObject.name == "token_health(Clone)")
        {
            tokenPick.Play();
            // Adds half a bar; fillAmount cannot exceed 1, so a pickup at 0.8 leaves the bar full.
            healthImage.fillAmount += 0.5f;
        }
        if (other.gameObject.tag == "flame")
        {
            healthImage.fillAmount -= 0.01f;
            Instantiate(popUpText1);
         
        }
        if(other.gameObject.tag == "IED")
        {
            explodeIED.Play();
            healthImage.fillAmount -= 0.3f;
            // An IED hit also lifts the tank with an upward force of 100.
            rigid.AddForce(Vector3.up * 100);
            iedActivated = false;
        }
        if (other.gameObject.tag == "missile")
        {
            healthImage.fillAmount -= 0.2f;
        }
        if(other.gameObject.tag == "enemyEMP")
        {
            // A second EMP during a blackout does no damage and does not extend it; the blackout
            // lasts 5 seconds from the timer Update starts.
            if (!blackoutHit)
            {
                blackout.Play();
                blackoutHit = true;
                healthImage.fillAmount -= 0.2f;
            }
        }
        
    }

    IEnumerator canvasDelay()
    {
        // Waits 2 seconds, then creates an instance of the canvas object.
        yield return new WaitForSeconds(2);
        Instantiate(canvas);
    }

    /// <summary>
    /// Advances the index, wrapping after slot 6; the empty-slot skip happens in Update.
    /// </summary>
    public void weaponChange()
    {
        // Example: 6 wraps to 0, and -1 becomes 0.
        choice = (choice + 1) % ammo.Length;
        isChanged = true;

    }
}
