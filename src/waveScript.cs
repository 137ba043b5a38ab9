/*
 * Runs the level flow of a tank-wave game. Each frame, Update reads the active scene name, and on
 * the first frame it starts the matching level coroutine, which places pickups, shows the level
 * and wave captions and spawns wave 1 at the ESP points. Later waves start when no "body"-tagged
 * objects remain. Whichever routine spawns a level's last wave sets allDone, which leads to the
 * end panel, the saved completed level and a sound. Update and the coroutines share the flags
 * spawned, waveNSpawned, sp/sp2 and allDone, while a pause button toggles timeScale and a pause
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections;

public class waveScript:MonoBehaviour
{
	
	public int[] level;
	/// <summary>
	/// Tank spawn points; lvl5 reads indices 0 to 4, so it needs at least five entries.
	/// </summary>
	public Transform[] ESP;
	private bool spawned;
	private bool canSpawn;
	public Text levelInd;
	public Text waveInd;
	public bool lvlInd = true;
	public float timer = 5f;
	public bool times = false;
	public bool isPaused;
	public bool sp = true;
	public bool sp2 = true;
	public Button main;
	public Button reloadbtn;
	public Button mute;
	public GameObject pauseUI;
	public GameObject spawn;
	public GameObject[] PUP;
	public GameObject bullTank;
	public GameObject tankEMP;
	public GameObject tankMis;
	public GameObject tankFlame;
	public GameObject pickUp;
	public string currentLevel;
	public bool wave1Spawned;
	public bool startUI;
	public bool wave2Spawned;
	public bool wave3Spawned;
    public bool wav1;
    public bool wav2;
    public bool wav3;
	public bool lastw;
	public bool allDone;
	public bool endUISpawned;
	public GameObject levelEndUIref;
	public Text levelEndText;
	public AudioSource trumpet;
	public AudioSource tada;
	private bool canSpawnPickUp;
	public Button pause;

	void Start()
	{
// Routes clicks of the scene object named "pause" to TriggerButton, so one button both pauses and
// resumes.
pause = GameObject.Find("pause").GetComponent<Button>();
		pause.onClick.AddListener(TriggerButton);
		level = new int [5];
		// spawnPickups and checkPickUp use indices 0 to 3, so
		// at least four "ESPT"-tagged points are needed.
		PUP = GameObject.FindGameObjectsWithTag("ESPT");
		level[0] = 1;
		level[1] = 0;
		level[2] = 0;
		level[3] = 0;
		level[4] = 0;
		pauseUI = Resources.Load("pause")as GameObject;
		spawned = false;
		pickUp = Resources.Load("Pickup")as GameObject;
	// Removes one "body"-tagged object that exists at load, before any wave spawns; the wave
	// checks below count that tag.
	Destroy(GameObject.FindGameObjectWithTag("body"));}

	// Update is called once per frame
	void Update()
	{
		currentLevel = SceneManager.GetActiveScene().name;

		// While two or more effects share a tag, one clone is destroyed per frame, so the extras
		// disappear one a frame until one is left.
		if(GameObject.FindGameObjectsWithTag("BEE").Length>1)
		{
			Destroy(GameObject.Find("BigExplosionEffect(Clone)"));
		}
		if(GameObject.FindGameObjectsWithTag("SEE").Length>1)
		{
			Destroy(GameObject.Find("SmallExplosionEffect(Clone)"));
		}
		if(GameObject.FindGameObjectsWithTag("PE").Length>1)
		{
			Destroy(GameObject.Find("PlasmaExplosionEffect(Clone)"));
		}
		switch(currentLevel) //WHICH LEVEL ARE WE ON RIGHT NOW?
		{
			case"lvl1":
				if(spawned == false)
				{
					StartCoroutine(lvl1());
				}
				break;
			case"lvl2":
				if(spawned == false)
				{
					StartCoroutine(lvl2());
				}
				break;
			case"lvl3":
				if(spawned == false)
				{
					StartCoroutine(lvl3());
				}
				break;
			case"lvl4":
				if(spawned == false)
				{
					StartCoroutine(lvl4());
				}
				break;
			case"lvl5":
				if(spawned == false)
				{
					StartCoroutine(lvl5());
				}
				break;
		}
		// The next wave starts only after wave 1 exists and every "body" object is gone; once
		// allDone is true, no further wave starts.
		if(allDone == false && wave1Spawned == true && GameObject.FindGameObjectsWithTag("body").Length == 0)
		{
			if(wave2Spawned == false)
			{
				
				// wave2 sets wave2Spawned only after its 3-second caption, so a new copy starts on
				// each frame of that wait; sp lets only the first copy spawn tanks.
				StartCoroutine(wave2());
			}
			else if(wave3Spawned == false && wave2Spawned == true)
			{
				
				StartCoroutine(wave3());
			}
			else
			{
				Debug.Log("All dead");
			}
		}

		// endUISpawned stops the panel, the save and the sound from repeating on every frame after
		// the last wave dies.
		if(allDone == true && GameObject.FindGameObjectsWithTag("body").Length == 0 &&endUISpawned == false)
		{
			spawn = Instantiate(levelEndUIref);
			switch(currentLevel) //WHICH LEVEL ARE WE ON RIGHT NOW?
			{
				case"lvl1":
				GameObject.Find("levelName").GetComponent<Text>().text = "Level 1\n Completed!!";
// Stores the number of this level unless a higher one is already saved.
PlayerPrefs.SetInt("Completedlvls",Mathf.Max(1,PlayerPrefs.GetInt("Completedlvls")));

					break;
					case"lvl2":
					PlayerPrefs.SetInt("Completedlvls",Mathf.Max(2,PlayerPrefs.GetInt("Completedlvls")));
					GameObject.Find("levelName").GetComponent<Text>().text = "Level 2\n Completed!!";
					break;
					case"lvl3":
					PlayerPrefs.SetInt("Completedlvls",Mathf.Max(3,PlayerPrefs.GetInt("Completedlvls")));
					GameObject.Find("levelName").GetComponent<Text>().text = "Level 3\n Completed!!";
					break;
					case"lvl4":
					PlayerPrefs.SetInt("Completedlvls",Mathf.Max(4,PlayerPrefs.GetInt("Completedlvls")));
					GameObject.Find("levelName").GetComponent<Text>().text = "Level 4\n Completed!!";
					break;
					case"lvl5":
					PlayerPrefs.SetInt("Completedlvls",Mathf.Max(5,PlayerPrefs.GetInt("Completedlvls")));
					GameObject.Find("levelName").GetComponent<Text>().text = "Level 5\n Completed!!";
					Instantiate(Resources.Load("congrats"));
					break;
				}
				if(tada.isPlaying == false)
				{
					tada.Play();
				}
				endUISpawned = true;
			}
				// This is set at the end of the first Update, so the level coroutine started above
				// runs once even though its own assignment comes 8 seconds later.
				spawned = true;
				// spawnPickups names pickups p0 to p3; if p2 has been taken, checkPickUp(2) builds
				// a new one that same frame, and the next frame finds it by name.
				for(int x = 0; x<4; x++)
				{
					// Reset before each index, so every missing slot is refilled, not just the
					// first.
					canSpawnPickUp = true;
					if(!GameObject.Find("p"+x))
					{
						StartCoroutine(checkPickUp(x));
					}
				}
			}
			public IEnumerator checkPickUp(int i)
			{
				if(canSpawnPickUp)
				{
					canSpawnPickUp=false;
					spawn = Instantiate(pickUp);
					// Raised 30 units above its point, unlike the first pickups, which sit on it.
					spawn.transform.position = PUP[i].transform.position + Vector3.up*30;
					spawn.name = "p"+i;
				}
				yield return new WaitForSeconds(4);
			}
			/// <summary>
			/// Level 1 has one wave of two bull tanks at ESP 0 and 1. Setting allDone here means
			/// that clearing them ends the level.
			/// </summary>
			public IEnumerator lvl1()
			{
				spawnPickups();
				Debug.Log("chl to gya");

				levelInd.text = ("Level 1");
				yield return new WaitForSeconds(5);
				
				trumpet.Play();
				levelInd.text = ("Wave 1");
				yield return new WaitForSeconds(3);
		
				levelInd.text = (string.Empty);
				for(int a = 0; a < 2; a++)
				{
					spawn = Instantiate(bullTank);
					spawn.transform.position = ESP[a].transform.position;
				}
				spawned=true;
				wave1Spawned = true;
			allDone=true;
			}
			/// <summary>
			/// Level 2 is a single wave: bull tanks at ESP 0 to 2 and an EMP tank at ESP 3.
			/// </summary>
			public IEnumerator lvl2()
			{
				spawnPickups();
				Debug.Log("chl to gya");
				
				levelInd.text = ("Level 2");
				yield return new WaitForSeconds(5);
				
				trumpet.Play();
				levelInd.text = ("Wave 1");
				yield return new WaitForSeconds(3);
			
				levelInd.text = (string.Empty);
				for(int a = 0; a < 3; a++)
				{
					spawn = Instantiate(bullTank);
					spawn.transform.position = ESP[a].transform.position;
				}
				spawn = Instantiate(tankEMP);
				spawn.transform.position = ESP[3].transform.position;
	wave1Spawned = true;
				spawned=true;
				allDone=true;
			}
			/// <summary>
			/// Leaves allDone false, so clearing these two EMP tanks starts wave2, which ends level
			/// 3.
			/// </summary>
			public IEnumerator lvl3()
			{
			spawnPickups();
				Debug.Log("chl to gya");
				
				levelInd.text = ("Level 3");
				yield return new WaitForSeconds(5);
				
				trumpet.Play();
				levelInd.text = ("Wave 1");
				yield return new WaitForSeconds(3);
				
				levelInd.text = (string.Empty);

				spawn = Instantiate(tankEMP);
											spawn.transform.position = ESP[0].transform.position;
											spawn = Instantiate(tankEMP);
											spawn.transform.position = ESP[1].transform.position;
				wave1Spawned = true;
				spawned=true;
			}
			public IEnumerator lvl4()
			{
				spawnPickups();

				Debug.Log("chl to gya");
				
				levelInd.text = ("Level 4");
				yield return new WaitForSeconds(5);
				
				trumpet.Play();
				levelInd.text = ("Wave 1");
				yield return new WaitForSeconds(3);
				
				levelInd.text = (string.Empty);
				spawn = Instantiate(tankFlame);
												spawn.transform.position = ESP[0].transform.position;
				for(int a =0; a<3; a++)
				{
				
				
				spawn = Instantiate(bullTank);
				// The offset puts the bull tanks at ESP 1 to 3, beside the flame tank at 0.
				spawn.transform.position = ESP[a+1].transform.position;
				
				}
				spawned=true;
			wave1Spawned = true;
			}
			/// <summary>
			/// No spawnPickups call here; Update's refill loop still creates p0 to p3 on the first
			/// frame, 30 units up.
			/// </summary>
			public IEnumerator lvl5()
			{
				
				levelInd.text = ("Level 5");
				yield return new WaitForSeconds(5);
				
				trumpet.Play();
				levelInd.text = ("Wave 1");
				yield return new WaitForSeconds(3);
			
				levelInd.text = (string.Empty);
				// Five bull tanks at ESP 0 to 4, with a missile tank sharing points 0 and 1.
				for(int a = 0; a < 5; a++)
				{
					spawn = Instantiate(bullTank);
					spawn.transform.position = ESP[a].transform.position;
					if(a<2)
					{
						spawn = Instantiate(tankMis);
						spawn.transform.position = ESP[a].transform.position;
					}
				}
			wave1Spawned = true;
				spawned=true;
			}
			/// <summary>
			/// Shows the caption and then spawns the second wave of the current scene; for lvl1 and
			/// lvl2 it is never reached because allDone is already set.
			/// </summary>
			public IEnumerator wave2()
			{
				
				if(!trumpet.isPlaying)
				{
					trumpet.Play();
				}
				levelInd.text = ("Wave 2");
				yield return new WaitForSeconds(3);
		
				levelInd.text = (string.Empty);
				wave2Spawned = true;
				if(sp)
				{
					switch(currentLevel) //WHICH LEVEL ARE WE ON RIGHT NOW?
					{
						case"lvl3":
						
						spawn = Instantiate(tankFlame);
						spawn.transform.position = ESP[0].transform.position;
						spawn = Instantiate(tankMis);
						spawn.transform.position = ESP[1].transform.position;
					// Level 3 has two waves, so allDone is set here and wave3 never starts for it.
					allDone = true;
						break;
						case"lvl4":
						for(int i=0; i<2;i++)
						{
						spawn = Instantiate(tankMis);
						spawn.transform.position = ESP[i].transform.position;
						}
						spawn = Instantiate(tankEMP);
						spawn.transform.position = ESP[3].transform.position;
						break;
						case "lvl5":
						for(int i=0;i<2;i++)
						{
						spawn = Instantiate(tankMis);
						spawn.transform.position = ESP[i].transform.position;
						spawn = Instantiate(tankFlame);
						spawn.transform.position = ESP[i].transform.position;
						}
						break;
					}
					sp = false;
				}
		
		
			}
			/// <summary>
			/// Reached only on lvl4 and lvl5; sp2 guards against the extra copies the same way sp
			/// does in wave2.
			/// </summary>
			public IEnumerator wave3()
			{
				
				if(!trumpet.isPlaying)
				{
					trumpet.Play();
				}
				levelInd.text = ("Wave 3");
				yield return new WaitForSeconds(3);		
				levelInd.text = (string.Empty);
				wave3Spawned = true;
				if(sp2)
				{
					switch(currentLevel) //WHICH LEVEL ARE WE ON RIGHT NOW?
					{
						case"lvl4":
						for(int i=0; i<3;i++)
						{
						spawn = Instantiate(tankFlame);
						spawn.transform.position = ESP[i].transform.position;
						}
						spawn = Instantiate(tankEMP);
						spawn.transform.position = ESP[3].transform.position;
						break;
						case "lvl5":
						for(int i=0;i<1;i++)
						{
						spawn = Instantiate(bullTank);
						spawn.transform.position = ESP[i].transform.position;
						if(i<3)
						{
						spawn = Instantiate(tankFlame);
						spawn.transform.position = ESP[i].transform.position;
						}
						}
						spawn = Instantiate(tankEMP);
						spawn.transform.position = ESP[0].transform.position;
						spawn = Instantiate(tankMis);
						spawn.transform.position = ESP[2].transform.position;
						spawn = Instantiate(tankMis);
						spawn.transform.position = ESP[4].transform.position;
						break;
					}
			// Set after any level's wave 3, so clearing this wave ends the level.
			allDone = true;
					sp2 = false;
				}
			}
			/// <summary>
			/// Places one pickup exactly on each of the first four ESPT points, named by index for
			/// Update's refill check.
			/// </summary>
			public void spawnPickups()
			{
				
				
				for(int i = 0; i<4; i++)
				{
					spawn = Instantiate(pickUp);
					spawn.transform.position = PUP[i].transform.position;
					spawn.name = "p"+i;
				}
			}
	
	public void TriggerButton()
	{
		if (isPaused)
		{
			continueGame();
		}
		else
		{
			pauseGame();
		}
	}
	
	/// <summary>
	/// With timeScale at 0, the WaitForSeconds delays in the level coroutines halt, but Update
	/// still runs each frame.
	/// </summary>
	public void pauseGame()
	{
			
			spawn = Instantiate(pauseUI);
			spawn.SetActive(true);	
		isPaused = true;
		Time.timeScale = 0f;
	
	}
	
	
	/// <summary>
	/// Destroys whatever spawn holds, which pauseGame set to the pause panel, and restores normal
	/// time.
	/// </summary>
	public void continueGame()
	{
		Destroy(spawn);
		isPaused = false;
		Time.timeScale = 1f;

	}
}
