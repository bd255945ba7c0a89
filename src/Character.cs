/*
 * Runs a player character that moves one grid tile at a time, turning touch swipes into turns,
 * steps and shots, and deciding what happens to whatever it hits or whatever hits it. Awake
 * chooses the character index from PlayerPrefs, at random among unlocked ones on request. Start
 * builds the model and calls SetWeapons, which reads the saved weapon, model and upgrade and sets
 * stats, lives, hand models, shot line and animator controller. Update starts the Rotate, MoveTo
 * and Attack coroutines, and MoveTo edits the shared Level tile lists and reacts to level ends,
 * chests, triggers, loot and traps. Shots and explosions go through Hit, which dispatches on tag,
 * and damage to the player flows through TakeDamage into Die.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Character : MonoBehaviour
{
  /// <summary>
  /// Static handle assigned in Awake so other scripts can reach the active character; if several
  /// instances exist, the last one to wake wins.
  /// </summary>
  public static Character controller;
  private Level level;

  /// <summary>
  /// Starting life total; SetWeapons overwrites it on every call (4 with a horse, otherwise 3, one
  /// less for dev characters) and LoseHorse lowers it by one.
  /// </summary>
  [Header("Atributos de vida")]
  public int initialLifeCount = 3;
  /// <summary>
  /// Remaining lives. SetWeapons resets it from initialLifeCount and TakeDamage lowers it. At zero
  /// or below, Die starts and touches trigger the fall animation. TakeDamage indexes lifeIcon with
  /// lifeCount - 1, so it must not exceed the icon count.
  /// </summary>
  public int lifeCount = 3;
  /// <summary>
  /// SetLife and FixLifePosition reach index 3, so the assigned array needs four icons whenever
  /// four lives are possible.
  /// </summary>
  public GameObject[] lifeIcon = new GameObject[3];
  /// <summary>
  /// Number of tiles Attack scans ahead and number of shot-line segments shown; set per weapon type
  /// in SetWeapons.
  /// </summary>
  public int weaponRange = 4;
  /// <summary>
  /// Damage passed to Hit for each target struck by the player's own attack.
  /// </summary>
  public int weaponPower = 1;
  /// <summary>
  /// Seconds SetFireRateTimer keeps canAttack false after each shot.
  /// </summary>
  private float fireRate = 0.4F;
  /// <summary>
  /// Gate checked by Attack; cleared during the fire-rate delay and permanently by Die.
  /// </summary>
  public bool canAttack = true;
  /// <summary>
  /// When true, Attack launches a visible bullet through MoveBullet and hides it on the first hit.
  /// </summary>
  private bool hasBullet = true;
  [Header("Stats")]
  public int steps;
  public int stepsForward;
  public int shots;
  /// <summary>
  /// Two pooled bullet objects; with dual guns Attack alternates between index 0 and 1.
  /// </summary>
  public Transform[] bullet = new Transform[2];
  public Transform mainCamera;

  [Header("Specs")]
  private bool isDev = false;
  /// <summary>
  /// Index into charModels and the CharDetails arrays; -1 asks Awake to pick a random unlocked
  /// character.
  /// </summary>
  public int chosenChar = 0;

  [Header("Models")]
  public Transform[] charModels;

  /// <summary>
  /// Child 0 of this object; holds the instantiated model and is raised 0.25 units while riding a
  /// horse.
  /// </summary>
  private Transform mesh;
  /// <summary>
  /// Hat transform under the model's head; TakeDamage detaches it and GetHat puts it back.
  /// </summary>
  private Transform hat;

  [Header("Audio")]
  private string attackSound;
  private string hitSound;
  private string ricochetSound;
  /// <summary>
  /// Child 1 of this object; Bang shows its children one at a time.
  /// </summary>
  private Transform bang;

  //Weapon attributes
  [Header("Atributos de arma")]
  private bool dualWeapons = false;
  public bool penetratorBullet = false;
  private bool hasFireArm = false;
  /// <summary>
  /// 0 front, 1 back, 2 left, 3 right. Rotate writes it; MoveBullet and Attack read it to aim.
  /// </summary>
  private int shootDirection;
  /// <summary>
  /// Aiming line under the hold sign, rotated instantly by Rotate; each child is one tile segment
  /// that SetWeapons shows or hides.
  /// </summary>
  private Transform shotLine;
  private Animation bulletAnim;
  private GameObject bulletMesh;

  // Player attributes
  [Header("Atributos de movimentação")]
  public bool isInside = false;
  /// <summary>
  /// True once the current touch has passed the swipe threshold; it suppresses the hold sign and
  /// tap-to-shoot on release.
  /// </summary>
  private bool didSwipe = false;
  private bool didMove = false;
  public GameObject holdSign;
  /// <summary>
  /// Seconds the current touch has lasted, reset on touch end. Below holdTimeLimit a swipe turns
  /// and steps; above it a swipe only turns, which lets the player aim.
  /// </summary>
  private float holdTime;
  public Vector2 startPos;
  public Vector2 endPos;
  public Vector2 direction;
  /// <summary>
  /// Tile the character occupies or is heading to. MoveTo sets it before the slide starts, so it
  /// can differ from transform.position during a move.
  /// </summary>
  public Vector3 currentPlayerTile;
  private Vector3 rotation;
  /// <summary>
  /// Delay EnableMovement waits before setting canMove back to true.
  /// </summary>
  private float stepRate = 0.2F;
  private float holdTimeLimit = 0.25F;
  /// <summary>
  /// One percent of screen height in pixels, with integer division; a 1920-pixel-high screen gives
  /// 19.
  /// </summary>
  private float swipeDistance;
  /// <summary>
  /// Cleared at the start of each MoveTo and restored on touch release, so one touch produces at
  /// most one step unless MoveTo is called with exception.
  /// </summary>
  public bool canMove = true;
  private int movementSpeed = 7;
  private int rotationSpeed = 5;
  /// <summary>
  /// Unit tile offsets. MoveTo compares incoming moves against them with ==, so callers must pass
  /// exactly these values or the matching Vector3 constants.
  /// </summary>
  private Vector3 moveFront = new Vector3(0, 0, 1);
  private Vector3 moveBack = new Vector3(0, 0, -1);
  private Vector3 moveRight = new Vector3(1, 0, 0);
  private Vector3 moveLeft = new Vector3(-1, 0, 0);
  /// <summary>
  /// Euler angles for the four facings; Rotate maps each one to a shootDirection by equality.
  /// </summary>
  private Vector3 rotateFront = new Vector3(0, 0, 0);
  private Vector3 rotateBack = new Vector3(0, 180, 0);
  private Vector3 rotateRight = new Vector3(0, 90, 0);
  private Vector3 rotateLeft = new Vector3(0, 270, 0);
  /// <summary>
  /// True while MoveTo is sliding the body; Update starts no turn or step while it is set.
  /// </summary>
  private bool isMoving = false;

  // Character Animations
  [Header("Animations")]
  public Animator animator;
  /// <summary>
  /// Animator trigger names; attackAnimation is switched to horseAttackAnimation while riding.
  /// </summary>
  public string idleAnimation = "idle";
  public string holdAnimation = "hold";
  public string walkkAnimation = "walk";
  public string attackAnimation = "attack";
  public string horseAttackAnimation = "horseAttack";
  public string fallAnimation = "fall";

  // Horses
  [Header("Horses")]
  public GameObject horse;

  //Extras
  private bool hasHorse;
  /// <summary>
  /// Instantiated character model under mesh; the horse is parented to it.
  /// </summary>
  private Transform newMesh;
  private Transform head;
  /// <summary>
  /// Hat local position cached at model creation so GetHat can restore it exactly.
  /// </summary>
  private Vector3 hatPosition;
  /// <summary>
  /// Static so it survives scene reloads; SetRandom never picks this index again on the next random
  /// draw.
  /// </summary>
  public static int lastCharModel;
  private int unlockedChars = 0;
  /// <summary>
  /// One entry per CharDetails name, 1 when that character's lock key holds 1; a missing key reads
  /// as 0.
  /// </summary>
  private List<int> charLocks = new List<int>();
  private GameObject leftWeapon;
  private GameObject rightWeapon;
  private GameObject chosenWeaponModel;
  /// <summary>
  /// 0 revolver, 1 shotgun, 2 melee, as set by the SetWeapons switch.
  /// </summary>
  public int weaponType;
  /// <summary>
  /// 0 none, 1 dual guns, 2 extra range, 3 extra power, 4 horse; SetWeapons clears upgrades a
  /// weapon type cannot use.
  /// </summary>
  public int weaponUpgrade;
  public int currentHorse;
  /// <summary>
  /// Saved horse index read when the horse upgrade is applied; currentHorse keeps the index of the
  /// horse already spawned, so it can be reused.
  /// </summary>
  private int horseNumber;
  private int weaponModel;

  //Effects
  [Header("Effects")]
  public Material whiteMaterial;
  public Material redMaterial;

  //GUI elements
  public float minimumSwipeHeight;
  /// <summary>
  /// When true, releasing a touch does not shoot; AttackButton fires instead.
  /// </summary>
  public bool hasAttackButton;

  //More vars
  private Vector3 lastPlayerTile;
  /// <summary>
  /// Set when a step starts a new level; Rotate forces a front facing while it is set, and it is
  /// cleared after the slide.
  /// </summary>
  private bool inTransit = false;
  /// <summary>
  /// Bullet spawn offsets from the tile centre: sideways and along the shot direction.
  /// </summary>
  private float weaponExitLateral = 0.15F;
  private float weaponExitDistance = 0.5F;
  private float bulletSpeed = 20;
  /// <summary>
  /// Counts bumps into the gold chest; the window opens on the first bump and the counter wraps
  /// after the second.
  /// </summary>
  private int chestWindowCount;
  /// <summary>
  /// Targets struck so far by the current shot; a non-penetrating shot stops scanning once it is
  /// positive.
  /// </summary>
  private int hits = 0;
  /// <summary>
  /// Shots counted toward the revolver reload sound.
  /// </summary>
  private int shootCount = 0;
  private Vector3 damageArea;
  private int nextBang;
  private GameObject shownBang;
  /// <summary>
  /// Bullet index used by the last shot; flipped before each dual-gun shot.
  /// </summary>
  private int bulletNumber;
  private Transform activeBullet;
  private Vector3 finalBulletPosition;
  private Vector3 initialBulletPosition;

  //Explosion
  public Transform explosion;
  /// <summary>
  /// Pooled effect objects moved to a hit position and replayed rather than instantiated.
  /// </summary>
  public Transform sparks;
  public Transform rocks;
  public Transform boxCrash;
  public Transform cactusCrash;
  /// <summary>
  /// Targets caught by the most recent explosion, cleared at the start of each Explode.
  /// </summary>
  public List<Transform> bombHitTarget;
  /// <summary>
  /// Corners of the last explosion's square area, 1.5 units from the bomb centre on x and z.
  /// </summary>
  private Vector3 explosionAreaMax;
  private Vector3 explosionAreaMin;
  /// <summary>
  /// Parent for blood decals while inside an interior; null outdoors.
  /// </summary>
  private Transform bloodParent;

  /// <summary>
  /// Runs before Start, so the character index is settled before SetCharModel builds the model.
  /// </summary>
  void Awake()
  {
    PlayerPrefs.SetInt("char01", 1);
    // Integer division: the threshold is a whole number of pixels.
    swipeDistance = (Screen.height * 1) / 100;
    controller = this;
    chosenChar = PlayerPrefs.GetInt("chosenChar");

    // On the first launch the flag is still 0, so the game forces one random pick and stores the
    // flag so this happens only once.
    if (PlayerPrefs.GetInt("triedRandomChars") == 0)
    {
      chosenChar = -1;
      PlayerPrefs.SetInt("chosenChar", -1);
      PlayerPrefs.SetInt("triedRandomChars", 1);
    }

    // The hold sign must be child 2 and the shot line its first child; the code relies on this
    // hierarchy order.
    holdSign = transform.GetChild(2).gameObject;
    shotLine = holdSign.transform.GetChild(0);

    // Builds charLocks in the same order as CharDetails.names and counts the unlocked entries for
    // SetRandom and the achievement.
    for (int i = 0; i < CharDetails.names.Length; i++)
    {
      charLocks.Add(PlayerPrefs.GetInt(CharDetails.charLockName[i]));
      if (charLocks[i] == 1)
      {
        unlockedChars++;
      }
    }

    if (unlockedChars >= 5)
    {
      Achievements.Unlock("YOUR_ACHIEVEMENT_ID_01", null);
    }

    if (chosenChar == -1)
    {
      SetRandom();
    }
  }

  /// <summary>
  /// Draws only when at least two characters are unlocked. The loop redraws until it hits an
  /// unlocked index other than lastCharModel, and with two or more unlocked such an index always
  /// exists. Otherwise it falls back to character 0.
  /// </summary>
  void SetRandom()
  {

    if (unlockedChars > 1 && chosenChar == -1)
    {
      Debug.Log("<b>Random character!</b>");
      int newChar = Random.Range(0, CharDetails.names.Length);

      while (charLocks[newChar] != 1 || newChar == lastCharModel)
      {
        newChar = Random.Range(0, CharDetails.names.Length);
      }

      chosenChar = newChar;
      lastCharModel = newChar;
    }
    else
    {
      chosenChar = 0;
    }
  }

  /// <summary>
  /// Registers the player in the shared target list so enemy shots can reach it through Hit;
  /// Level.manager must already be set.
  /// </summary>
  void Start()
  {
    level = Level.manager;
    level.targetList.Add(transform);

    SetCharModel();
    currentPlayerTile = transform.position;
  }

  /// <summary>
  /// The tutorial always uses character 0. The model's first grandchild is taken as the head and
  /// its first child as the hat, so every model in charModels needs that layout.
  /// </summary>
  void SetCharModel()
  {
    if (level.tutorial)
    {
      chosenChar = 0;
    }

    if (chosenChar == CharDetails.devNumber[0] || chosenChar == CharDetails.devNumber[1])
    {
      isDev = true;
    }
    else
    {
      isDev = false;
    }

    mesh = transform.GetChild(0);
    bang = transform.GetChild(1);

    //starting character models
    newMesh = Instantiate(charModels[chosenChar]);
    newMesh.parent = mesh;
    newMesh.localPosition = new Vector3(0, 0, 0);
    head = newMesh.GetChild(0).GetChild(0);
    hat = head.GetChild(0);
    hatPosition = hat.localPosition;

    Debug.Log("<color=blue>Character: " + CharDetails.names[chosenChar] + "</color>");
    SetWeapons();
  }

  /// <summary>
  /// Clears the controller and destroys the hand models before SetWeapons rebuilds them from the
  /// current saved choice; SetWeapons also resets lifeCount to the new initial total. A change
  /// after the first level is recorded in Stats.
  /// </summary>
  public void ChangeWeapons()
  {
    if (level.levelCount > 0)
    {
      Stats.manager.changedWeapons = true;
      Debug.Log("Changed weapons after first level");
    }

    animator.runtimeAnimatorController = null;
    Destroy(leftWeapon);
    Destroy(rightWeapon);
    SetWeapons();
  }

  /// <summary>
  /// Reads the weapon, model and upgrade from the cw, cwm and cu keys, forced to 0 in the tutorial,
  /// then sets stats, lives, horse, hand models, shot line, bang sprites and the upgrade icon.
  /// </summary>
  void SetWeapons()
  {
    if (Level.manager.tutorial)
    {
      PlayerPrefs.SetInt("cw", 0);
      PlayerPrefs.SetInt("cwm", 0);
      PlayerPrefs.SetInt("cu", 0);
    }

    weaponType = PlayerPrefs.GetInt("cw");
    Weapons.manager.currentWeaponType = weaponType;
    weaponModel = PlayerPrefs.GetInt("cwm");
    weaponUpgrade = PlayerPrefs.GetInt("cu");
    string type = null;

    switch (weaponType)
    { //Weapon specs
      case 0:
        type = "Revolver";
        attackSound = CharDetails.revolverAttack;
        ricochetSound = CharDetails.revolverRicochet;
        hitSound = null;

        weaponPower = 1;
        weaponRange = 4;
        fireRate = 0.3F;
        weaponExitLateral = 0.15F;
        weaponExitDistance = 0.5F;
        hasBullet = true; //has a visible projectile (bullet model needed)
        hasFireArm = true;

        chosenWeaponModel = Weapons.manager.revolvers[weaponModel];
        break;

      case 1:
        type = "Shotgun";
        attackSound = CharDetails.shotgunAttack;
        ricochetSound = CharDetails.shotgunRicochet;
        hitSound = null;

        // Shotguns cannot take dual guns, so that upgrade drops to none.
        if (weaponUpgrade == 1)
        {
          weaponUpgrade = 0;
        }

        weaponPower = 2;
        weaponRange = 3;
        fireRate = 0.6F;
        weaponExitLateral = 0.05F;
        weaponExitDistance = 1F;
        hasBullet = true;
        hasFireArm = true;

        chosenWeaponModel = Weapons.manager.shotguns[weaponModel];
        break;

      case 2:
        type = "Meelee";
        attackSound = CharDetails.meeleeAttack;
        ricochetSound = CharDetails.meeleeRicochet;
        hitSound = CharDetails.meeleeHit;

        if (weaponModel == 0)
        {
          attackSound = CharDetails.macheteAttack;
        }
        else if (weaponModel == 2)
        {
          attackSound = CharDetails.hammerAttack;
          ricochetSound = CharDetails.hammerRicochet;
          hitSound = CharDetails.hammerHit;
          if (chosenChar == 3)
          {
            Achievements.Unlock("YOUR_ACHIEVEMENT_ID_02", null);
          }
        }

        // Melee weapons keep only no upgrade or the horse; upgrades 1 to 3 drop to none.
        if (weaponUpgrade == 1 || weaponUpgrade == 2 || weaponUpgrade == 3)
        {
          weaponUpgrade = 0;
        }

        weaponPower = 2;
        weaponRange = 1;
        fireRate = 0.3F;
        hasBullet = false;
        hasFireArm = false;

        chosenWeaponModel = Weapons.manager.meelee[weaponModel];
        break;
    }

    string upgrade = null;
    switch (weaponUpgrade)
    { //Weapon upgrades
      case 0:
        upgrade = "No upgrades";
        Weapons.manager.upgradeSelector.GetComponent<WeaponSelector>().RefreshPosition();
        break;

      // Dual guns also shorten the fire rate to 0.2 s for every weapon that reaches this case.
      case 1:
        upgrade = "Dual guns";
        dualWeapons = true;
        fireRate = 0.2F;
        if (chosenChar == 9 || chosenChar == 5)
        {
          Achievements.Unlock("YOUR_ACHIEVEMENT_ID_03", null);
        }
        break;

      // Adds one tile of range: a revolver goes from 4 to 5, a shotgun from 3 to 4.
      case 2:
        upgrade = "Extended Sight";
        weaponRange++;
        if (weaponType == 1)
        {
          Achievements.Unlock("YOUR_ACHIEVEMENT_ID_04", null);
        }
        break;

      // Adds one damage: a revolver hits for 2, a shotgun for 3; the revolver also switches to a
      // different attack sound.
      case 3:
        upgrade = "Power Bullets";
        weaponPower++;
        if (weaponType == 0)
        {
          attackSound = "pistol02";
          Achievements.Unlock("YOUR_ACHIEVEMENT_ID_05", null);
        }
        break;

      // Riding gives one extra life (4, or 3 for dev characters) and raises the model. The
      // existing horse is reused only if it exists and has the saved horse index; otherwise it is
      // replaced.
      case 4: //HORSE
        upgrade = "a Horse";
        hasHorse = true;
        horseNumber = PlayerPrefs.GetInt("ch");

        if (!isDev)
        {
          initialLifeCount = 4;
        }
        else
        {
          initialLifeCount = 3;
        }

        mesh.localPosition = new Vector3(0, 0.25F, 0);
        if (horse == null || (horseNumber != currentHorse))
        {
          Destroy(horse);
          horse = Instantiate(ObjectPool.manager.horseMesh[horseNumber]);
        }
        else
        {
          horse.SetActive(true);
        }

        horse.transform.parent = newMesh;
        horse.transform.position = (currentPlayerTile + new Vector3(0, 0, 0.05F));
        horse.transform.eulerAngles = mesh.eulerAngles;
        // attackAnimation stays on the horse variant until a later SetWeapons call without the
        // horse resets it.
        attackAnimation = horseAttackAnimation;
        currentHorse = horseNumber;
        if (chosenChar == 8)
        {
          Achievements.Unlock("YOUR_ACHIEVEMENT_ID_06", null);
        }
        break;
    }

    Debug.Log("<color=blue>Weapon: " + type + " " + weaponModel + " and " + upgrade + "</color>", gameObject);

    // dualWeapons is only ever cleared here, so a previous dual setting does not carry into a
    // non-dual loadout.
    if (weaponUpgrade != 1)
    {
      dualWeapons = false;
    }

    // Any loadout without the horse returns lives to 3 (2 for dev), lowers the model and hides a
    // spawned horse.
    if (weaponUpgrade != 4)
    {
      if (!isDev)
      {
        initialLifeCount = 3;
      }
      else
      {
        initialLifeCount = 2;
      }

      hasHorse = false;
      mesh.localPosition = Vector3.zero;
      attackAnimation = "attack";
      if (horse != null)
      {
        horse.SetActive(false);
      }
    }

    if (animator == null)
    {
      animator = mesh.GetChild(0).GetComponent<Animator>();
    }

    // Fixed child paths to the right and left hand bones; each model must match them.
    Transform hand = mesh.GetChild(0).GetChild(0).GetChild(3).GetChild(0);
    Transform LeftHand = mesh.GetChild(0).GetChild(0).GetChild(1).GetChild(0);

    rightWeapon = Instantiate(chosenWeaponModel, hand);
    rightWeapon.name = "right_weapon";
    GameObject rightFirework = Instantiate(Weapons.manager.gunFire, rightWeapon.transform);
    rightFirework.name = "right_fire";

    if (dualWeapons)
    {
      leftWeapon = Instantiate(chosenWeaponModel, LeftHand);
      leftWeapon.name = "left_weapon";
      GameObject leftFirework = Instantiate(Weapons.manager.gunFire, leftWeapon.transform);
      leftFirework.name = "left_fire";
      // The controller is set through a 0.01 s Invoke in both branches rather than directly.
      Invoke("SetAnimatorController", 0.01F);
    }
    else
    {
      Invoke("SetAnimatorController", 0.01F);
    }

    // Hides every segment, then shows the first weaponRange of them, with the last one red. A
    // range of 4 gives segments 0 to 2 white and 3 red. The shot line needs at least weaponRange
    // children, each with a fifth child holding the renderer. Melee range 1 skips this step.
    if (weaponRange > 1)
    { //Extended range shotline
      for (int i = 0; i < shotLine.childCount; i++)
      {
        shotLine.GetChild(i).gameObject.SetActive(false);
      }

      for (int i = 0; i < weaponRange; i++)
      {
        var extremity = shotLine.GetChild(i);
        extremity.gameObject.SetActive(true);

        if (extremity.GetChild(4).GetComponent<Renderer>() != null)
        {
          if (i == weaponRange - 1)
          { //last shotLine of sequence
            extremity.GetChild(4).GetComponent<Renderer>().material = redMaterial;
          }
          else
          {
            extremity.GetChild(4).GetComponent<Renderer>().material = whiteMaterial;
          }
        }
      }
    }

    Weapons.manager.RefreshStats();

    // Lives are refilled on every SetWeapons call, including weapon changes.
    lifeCount = initialLifeCount;

    for (int k = 0; k < bang.childCount; k++)
    {
      // Bang sprites are indexed by weapon type, so bangSprites needs an entry for each type.
      bang.GetChild(k).GetComponent<SpriteRenderer>().sprite = ObjectPool.manager.bangSprites[weaponType];
    }

    if (weaponUpgrade > 0)
    {
      Weapons.manager.chosenUpgradeImage.enabled = true;
      // Pictures are stored from upgrade 1 onward: the horse upgrade (4) uses index 3.
      Weapons.manager.chosenUpgradeImage.sprite = Weapons.manager.upgradePictures[weaponUpgrade - 1];
    }
    else
    {
      Weapons.manager.chosenUpgradeImage.enabled = false;
    }
  }

  /// <summary>
  /// Picks the animator controller for the weapon type, with a separate controller for dual
  /// revolvers and for melee model 4. Any other type leaves the controller unchanged.
  /// </summary>
  void SetAnimatorController()
  {
    if (weaponType == 0)
    {
      if (dualWeapons)
      {
        animator.runtimeAnimatorController = Weapons.manager.dualGunsAnimatorController;
      }
      else
      {
        animator.runtimeAnimatorController = Weapons.manager.singleGunAnimatorController;
      }
    }
    else if (weaponType == 1)
    {
      animator.runtimeAnimatorController = Weapons.manager.shotgunAnimatorController;
    }
    else if (weaponType == 2)
    {
      animator.runtimeAnimatorController = Weapons.manager.meeleeAnimatorController;
      if (weaponModel == 4)
      {
        animator.runtimeAnimatorController = Weapons.manager.knifeAnimatorController;
      }
    }
  }

  /// <summary>
  /// Plays a gain animation on one icon every 0.35 s up to lifeQuantity and hides the fourth icon
  /// when fewer than four lives are granted. The layout is fixed before and after, so lifeQuantity
  /// must not exceed the icon count.
  /// </summary>
  public IEnumerator SetLife(int lifeQuantity)
  {
    StartCoroutine(FixLifePosition());
    for (int i = 0; i < lifeQuantity; i++)
    {
      yield return new WaitForSeconds(0.35F);
      lifeIcon[i].GetComponent<Animation>().Play("lifeGain");
    }

    if (lifeQuantity < 4)
    {
      lifeIcon[3].SetActive(false);
    }

    StartCoroutine(FixLifePosition());
  }

  /// <summary>
  /// Reads only the first touch and does nothing while paused. holdTime grows every frame the
  /// finger is down and resets only when the touch ends.
  /// </summary>
  void Update()
  {
    ////////// MOBILE SWIPE CONTROL
    if (Input.touchCount > 0)
    {
      if (!Game.manager.isPaused)
      {
        Touch touch = Input.GetTouch(0);
        holdTime += 1 * Time.deltaTime;

        switch (touch.phase)
        {
          //Player pressed the screen
          case TouchPhase.Began:
            startPos = touch.position;
            didSwipe = false;
            if (lifeCount > 0)
            {
              // Starts the hold pose only while alive; dead characters get the fall trigger
              // instead.
              animator.SetTrigger(holdAnimation);
            }
            break;

          //Player is sliding the finger
          case TouchPhase.Moved:
            endPos = touch.position;
            direction = endPos - startPos;

            // The larger axis of the drag decides the direction. Example: a drag of (-50, 20) with
            // a threshold of 19 passes, |x| wins and x is negative, so the character turns left,
            // and also steps left if holdTime is still under 0.25 s. Later Moved frames repeat
            // this, but canMove blocks a second step until release.
            if ((Mathf.Abs(direction.x) > swipeDistance || Mathf.Abs(direction.y) > swipeDistance))
            {
              if (Mathf.Abs(startPos.y) > minimumSwipeHeight)
              {
                if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                {
                  if (direction.x < 0)
                  {
                    if (!isMoving)
                    {
                      StartCoroutine(Rotate(rotateLeft));

                      if (holdTime < holdTimeLimit)
                      {
                        StartCoroutine(MoveTo(moveLeft));
                      }
                    }
                  }
                  else if (direction.x > 0)
                  {
                    if (!isMoving)
                    {
                      StartCoroutine(Rotate(rotateRight));

                      if (holdTime < holdTimeLimit)
                      {
                        StartCoroutine(MoveTo(moveRight));
                      }
                    }
                  }
                }
                else
                {
                  if (direction.y < 0)
                  {
                    if (!isMoving)
                    {
                      StartCoroutine(Rotate(rotateBack));

                      if (holdTime < holdTimeLimit)
                      {
                        StartCoroutine(MoveTo(moveBack));
                      }
                    }
                  }
                  else if (direction.y > 0)
                  {
                    if (!isMoving)
                    {
                      StartCoroutine(Rotate(rotateFront));

                      if (holdTime < holdTimeLimit)
                      {
                        StartCoroutine(MoveTo(moveFront));
                      }
                    }
                  }
                }
                // didSwipe is set only for a drag that passed both the distance and the height
                // checks.
                didSwipe = true;
              }
            }
            if (lifeCount <= 0)
            {
              animator.SetTrigger("fall");
            }
            break;

          case TouchPhase.Ended:
            // Release is what re-enables stepping for the next touch.
            canMove = true;
            animator.SetTrigger(holdAnimation);
            if (!hasAttackButton)
            {
              // A tap with no swipe shoots. A long hold shows the hold sign; dragging afterwards
              // only turns, and releasing then shoots in the new facing.
              if (!didSwipe || holdSign.activeSelf == true)
              { //shoot
                StartCoroutine(Attack());
              }
            }
            if (lifeCount <= 0)
            {
              animator.SetTrigger("fall");
            }

            holdTime = 0;
            holdSign.SetActive(false);
            break;
        }

        // The hold sign appears only for a still finger held past the limit, and stays until
        // release.
        if (!didSwipe)
        {
          if (holdTime > holdTimeLimit)
          {
            holdSign.SetActive(true);
          }
        }
      }
    }
  }

  /// <summary>
  /// Maps the target facing to shootDirection. inTransit overrides both to front. The shot line
  /// snaps at once while the mesh turns at up to 2500 degrees per second until it matches.
  /// </summary>
  IEnumerator Rotate(Vector3 newRotation, int shootDir = 0)
  {
    if (newRotation == rotateFront)
    {
      shootDir = 0;
    }
    else if (newRotation == rotateBack)
    {
      shootDir = 1;
    }
    else if (newRotation == rotateLeft)
    {
      shootDir = 2;
    }
    else if (newRotation == rotateRight)
    {
      shootDir = 3;
    }

    rotation = newRotation;
    shootDirection = shootDir; //0 or 1 for front or back, 2, 3 for left or right

    if (inTransit)
    {
      rotation = rotateFront;
      shootDirection = 0; //shoot only front on transition;
    }

    shotLine.rotation = Quaternion.Euler(rotation);
    while (mesh.transform.rotation != Quaternion.Euler(rotation))
    {
      yield return 0;
      mesh.transform.rotation = Quaternion.RotateTowards(mesh.transform.rotation, Quaternion.Euler(rotation), rotationSpeed * 500 * Time.deltaTime);
    }
  }

  /// <summary>
  /// Steps one tile if canMove is set, or if exception is set, as for a horse kick. It only acts
  /// when the body sits exactly on currentPlayerTile, so a move already sliding is not interrupted.
  /// The tile is taken from freeTiles before the slide, and the old tile is returned after it.
  /// </summary>
  public IEnumerator MoveTo(Vector3 nextMove, bool exception = false, bool shouldRotate = true)
  {
    if (canMove || exception)
    {
      if (shouldRotate)
      {
        if (nextMove == moveRight)
        {
          StartCoroutine(Rotate(rotateRight));
        }
        else if (nextMove == moveLeft)
        {
          StartCoroutine(Rotate(rotateLeft));
        }
        else if (nextMove == moveFront)
        {
          StartCoroutine(Rotate(rotateFront));
        }
        else if (nextMove == moveBack)
        {
          StartCoroutine(Rotate(rotateBack));
        }
      }

      canMove = false;
      // transform.position differs from currentPlayerTile only while a slide is in progress.
      if (transform.position == currentPlayerTile)
      {
        lastPlayerTile = currentPlayerTile;
        if (level.isTileFree(currentPlayerTile + nextMove))
        {
          if (isInside)
          {
            CheckDoors();
          }

          animator.SetTrigger("walk");
          currentPlayerTile += nextMove;
          level.freeTiles.Remove(currentPlayerTile);

          // Stepping onto a last tile with no enemies left builds the next level or tutorial step.
          // The target tile's x and z then jump to the new module's first tile, so the slide
          // carries the character into it facing front.
          for (int i = 0; i < level.lastTile.Count; i++)
          {
            //last tile prefabs
            if (level.lastTile[i].position == currentPlayerTile)
            {
              level.lastTile[i].GetComponent<TileStatus>().SetNewTheme();
              Level.manager.newModulePosition = new Vector3(transform.position.x, transform.position.y, transform.position.z + Level.defaultDistance);
              if (level.enemyCount <= 0)
              {
                if (!level.tutorial)
                {
                  if (level.karma >= 5 && level.troubleTime)
                  {
                    level.ClearKarma();
                  }
                  level.NewLevel();

                  Events.Increment(Events.clearedLevels);
                }
                else
                {
                  level.NewTutorial();
                }

                inTransit = true;

                currentPlayerTile.x = Level.manager.firstTilePosition.x;
                currentPlayerTile.z = Level.manager.firstTilePosition.z;

                Stats.manager.completedLevels++;
              }
            }
          }

          // Slides at movementSpeed units per second; at 7, one tile takes about 0.14 s.
          isMoving = true;
          while (transform.position != currentPlayerTile)
          {
            yield return 0;
            transform.position = Vector3.MoveTowards(transform.position, currentPlayerTile, movementSpeed * Time.deltaTime);
          }

          isMoving = false;
          didMove = true;
          if (nextMove == moveFront)
          {
            stepsForward++;
          }
          else if (nextMove == moveBack)
          {
            stepsForward--;
          }
          steps++;
          GameEvents.PlayerMove();

          if (lifeCount <= 0)
          {
            animator.SetTrigger("fall");
          }

          if (inTransit)
          { //What to do when character is going to transition scenes
            inTransit = false;
          }

          level.freeTiles.Add(lastPlayerTile);
        }
        else
        {
          didMove = false;

          //ON LEVEL PROP HIT
          if ((Level.manager.goldChest != null) && (currentPlayerTile + nextMove == Level.manager.goldChest.position))
          {
            // Bump count 0 opens the window and becomes 1; the next bump makes it 2, which resets
            // to 0. The window therefore opens on every other bump.
            if (chestWindowCount == 0)
            {
              Debug.Log("Found a gold chest!");
              Game.manager.ShowChestWindow();
            }
            chestWindowCount++;
          }
          else
          {
            if ((level.targetList.Count > 0))
            {
              for (int i = 0; i < level.targetList.Count; i++)
              {
                if (level.targetList[i].tag != null)
                {
                  if (level.targetList[i].tag == "Enemy")
                  {
                    Transform target = level.targetList[i].transform;
                    if (target.position == (currentPlayerTile + nextMove))
                    {
                      StartCoroutine(Attack());
                    }
                  }
                }
              }
            }
          }
        }

        if (chestWindowCount > 1)
        {
          chestWindowCount = 0;
        }

        // Doors, purchase triggers, gifts and posters react only when a step actually happened;
        // doors were already checked before the step when inside.
        if (didMove)
        {
          if (!isInside)
          {
            CheckDoors();
          }

          if (level.triggerList.Count > 0)
          {
            for (int i = 0; i < level.triggerList.Count; i++)
            {
              if (level.triggerList[i] != null)
              {
                Transform trigger = level.triggerList[i];
                if (trigger.position == currentPlayerTile)
                {
                  TriggerPurchase(trigger);
                }
              }
            }
          }

          //Moved to gift
          if (level.gift != null)
          {
            if (level.gift.position == currentPlayerTile)
            {
              level.gift.parent.GetComponent<Gift>().TakeGift();
            }
          }

          //Moved to poster
          if (level.poster.Count > 0)
          {
            for (int i = 0; i < level.poster.Count; i++)
            {
              if (level.poster[i].position == currentPlayerTile)
              {
                level.poster[i].GetChild(0).gameObject.SetActive(false);
                // Reaching a poster hides its first child and pauses the game.
                Game.manager.Pause(true);
              }
            }
          }
        }

        //Traps
        if (level.trapList.Count > 0)
        {
          for (int i = 0; i < level.trapList.Count; i++)
          {
            Transform enemyTrap = level.trapList[i];
            if (enemyTrap.position == currentPlayerTile)
            {
              StartCoroutine(GetTrapped(enemyTrap));
            }
          }
        }
      }

      // Loot is checked on every permitted MoveTo call, even a blocked one.
      if (level.lootInScene.Count > 0)
      {
        CheckLoot();
      }
    }
  }

  //Open doors
  void CheckDoors()
  {
    if (level.doorTiles.Count > 0)
    {
      for (int i = 0; i < level.doorTiles.Count; i++)
      {
        Transform door = level.doorTiles[i];
        if (door.position == currentPlayerTile)
        {
          if (rotation == rotateFront || rotation == rotateLeft)
          {
            door.GetComponent<Door>().OpenDoor(true);
          }
          else
          {
            door.GetComponent<Door>().OpenDoor(false);
          }
        }
      }
    }
  }

  /// <summary>
  /// Records the trigger on the purchaser, then shows the purchase window if the item is still
  /// locked or unlocks it directly.
  /// </summary>
  void TriggerPurchase(Transform trigger)
  {
    PurchaseTrigger triggerScript = trigger.GetComponent<PurchaseTrigger>();
    Debug.Log("<color=cyan>Passed on IAP trigger</color>", trigger.gameObject);
    InGamePurchaser.manager.lastTrigger = trigger;
    if (!triggerScript.isUnlocked())
    {
      triggerScript.SetPurchaser();
      triggerScript.ShowPurchaseWindow();
    }
    else
    {
      triggerScript.UnlockItem();
    }
  }

  /// <summary>
  /// Trap effects only apply while alive. A bear trap does 4 damage, enough to empty a full life
  /// bar, unless riding, where it costs 1 damage (the horse) and the trap stays armed. Horse and
  /// snake traps wait and re-check that the player is still on the trap tile before acting.
  /// </summary>
  IEnumerator GetTrapped(Transform trap)
  {
    if (lifeCount > 0)
    {
      switch (trap.tag)
      {
        case "BearTrap":
          if (!hasHorse)
          {
            TakeDamage(4);
            trap.GetComponent<Trap>().Close();
            trap.GetComponent<Trap>().DisableTrap();
            Stats.manager.traps++;
            Debug.Log("<color=red>Player killed by bear trap!</color>", trap);
          }
          else
          {
            TakeDamage();
          }
          break;

        case "HorseTrap":
          Audio.manager.Play("horseSnort");
          if (!hasHorse)
          {
            yield return new WaitForSeconds(0.5F);
            var horse = trap.parent;
            horse.GetChild(0).GetComponent<Animator>().SetTrigger("kick");

            if (trap.position == currentPlayerTile)
            {
              TakeDamage(1);
              Stats.manager.horseKicks++;
              Audio.manager.Play("kick");
              Debug.Log("<color=red>Kicked by a horse!</color>", trap);

              // The kick pushes the player one tile away from the horse, with x checked before z.
              // exception bypasses canMove, and shouldRotate false keeps the current facing.
              if (horse.position.x < currentPlayerTile.x)
              {
                StartCoroutine(MoveTo(Vector3.right, true, false));
              }
              else if (horse.position.x > currentPlayerTile.x)
              {
                StartCoroutine(MoveTo(Vector3.left, true, false));
              }
              else
              {
                if (horse.position.z < currentPlayerTile.z)
                {
                  StartCoroutine(MoveTo(Vector3.forward, true, false));
                }
                else if (horse.position.z > currentPlayerTile.z)
                {
                  StartCoroutine(MoveTo(Vector3.back, true, false));
                }
              }
            }
          }
          break;

        case "SnakeTrap":
          Audio.manager.Play("snakeRattle");
          yield return new WaitForSeconds(0.6F);
          if (trap.position == currentPlayerTile && lifeCount > 0)
          {
            var snake = trap.parent;
            snake.GetChild(0).GetChild(0).GetComponent<Animator>().SetTrigger("attack");

            TakeDamage(1);
            Stats.manager.snakeBites++;
            Audio.manager.Play("snakeAttack");
            Debug.Log("<color=red>Bitten by a snake!</color>", trap);
          }
          break;
      }
    }
  }

/// <summary>
/// Matches loot by name against the pooled prefabs: loot[0] pays 9, loot[1] pays 3, a dropped hat
/// is returned to the head, and any other name pays 10 as a gold piece.
/// </summary>
void CheckLoot()
    {
        var lootList = level.lootInScene;

        for (int i = 0; i < lootList.Count; i++)
        {
            Transform lootItem = lootList[i];
            if (lootItem.position == currentPlayerTile)
            {
                level.lootInScene.Remove(lootItem);
                if (lootItem.name == ObjectPool.manager.loot[0].name)
                {
                    lootItem.gameObject.SetActive(false);
                    Stats.manager.ChangeBalance(9);
                    Debug.Log("<color=lime>Got loot: $ 9</color>");
                }
                else if (lootItem.name == ObjectPool.manager.loot[1].name)
                {
                    lootItem.gameObject.SetActive(false);
                    Stats.manager.ChangeBalance(3);
                    Debug.Log("<color=lime>Got loot: $ 3</color>");
                }
                //Get hat back
                else if (lootItem.name == "hat")
                {
                    GetHat();
                }
                //Gold pieces
                else
                {
                    lootItem.gameObject.SetActive(false);
                    Stats.manager.ChangeBalance(10);
                    Debug.Log("<color=lime>Got gold piece: $ 10</color>");
                }
            }
        }
    }

  /// <summary>
  /// Returns the character to idle and puts the hat back on.
  /// </summary>
  public void GetUp()
  {
    animator.SetTrigger(idleAnimation);
    GetHat();
  }

  /// <summary>
  /// Reattaches the hat using the cached local position and the head's rotation.
  /// </summary>
  public void GetHat()
  {
    hat.parent = head;
    hat.localPosition = hatPosition;
    hat.eulerAngles = head.eulerAngles;
    Debug.Log("<color=lime>Got hat back</color>");
    Achievements.Unlock("YOUR_ACHIEVEMENT_ID_07", null);
  }

  /// <summary>
  /// Spawns the bullet beside the tile centre and slides it at bulletSpeed until it reaches the end
  /// point, then hides it. Facing front with range 4: it starts at z + 0.5 and ends at z + 0.5 + (4
  /// - 1.0) = z + 3.5, which takes 0.15 s at 20 units per second.
  /// </summary>
  IEnumerator MoveBullet(int bulletNumber = 0)
  {
    activeBullet = bullet[bulletNumber];
    activeBullet.gameObject.SetActive(true);

    initialBulletPosition = currentPlayerTile;

    if (shootDirection == 0)
    {
      initialBulletPosition.x = currentPlayerTile.x + weaponExitLateral;
      initialBulletPosition.z = currentPlayerTile.z + weaponExitDistance;
      finalBulletPosition = initialBulletPosition + moveFront * (weaponRange - (weaponExitDistance + 0.5F));
      activeBullet.rotation = Quaternion.Euler(rotateFront);
    }

    if (shootDirection == 1)
    {
      initialBulletPosition.x = currentPlayerTile.x - weaponExitLateral;
      initialBulletPosition.z = currentPlayerTile.z - weaponExitDistance;
      finalBulletPosition = initialBulletPosition + moveBack * (weaponRange - 0.5F);
      activeBullet.rotation = Quaternion.Euler(rotateBack);
    }

    if (shootDirection == 2)
    {
      initialBulletPosition.x = currentPlayerTile.x - weaponExitDistance;
      initialBulletPosition.z = currentPlayerTile.z + weaponExitLateral;
      finalBulletPosition = initialBulletPosition + moveLeft * (weaponRange - 0.65F);
      activeBullet.rotation = Quaternion.Euler(rotateLeft);
    }

    if (shootDirection == 3)
    {
      initialBulletPosition.x = currentPlayerTile.x + weaponExitDistance;
      initialBulletPosition.z = currentPlayerTile.z - weaponExitLateral;
      finalBulletPosition = initialBulletPosition + moveRight * (weaponRange - 0.65F);
      activeBullet.rotation = Quaternion.Euler(rotateRight);
    }

    activeBullet.position = initialBulletPosition;
    while (activeBullet.position != finalBulletPosition)
    {
      yield return 0;
      activeBullet.position = Vector3.MoveTowards(activeBullet.position, finalBulletPosition, bulletSpeed * Time.deltaTime);
    }
    activeBullet.gameObject.SetActive(false);
  }

  /// <summary>
  /// Hook for an on-screen attack button; it goes through the same Attack gate as a tap.
  /// </summary>
  public void AttackButton()
  {
    StartCoroutine(Attack());
  }

  /// <summary>
  /// Shoots only when the fire-rate timer allows it and the game is not paused.
  /// </summary>
  IEnumerator Attack()
  {
    if (canAttack && !Game.manager.isPaused)
    {
      GameEvents.StartShooting();
      GameEvents.PlayerAttack();
      StartCoroutine(SetFireRateTimer());
      animator.SetTrigger("attack");
      Audio.manager.Play(attackSound);
      shots++;

      // The count is checked before it grows, so for a revolver the reload sound comes on the 7th
      // shot and then on every 6th shot after it. The shotgun reloads after every shot.
      if (shootCount == 6 && weaponType == 0)
      {
        Invoke("Reload", 0.6F);
        shootCount = 0;
      }
      else if (weaponType == 1)
      {
        Invoke("Reload", 0.4F);
      }

      shootCount++;

      List<Transform> targetList = level.targetList;

      if (hasBullet)
      {
        // bulletNumber starts at 0, so the first dual shot uses bullet 1, then 0, then 1.
        if (dualWeapons)
        {
          if (bulletNumber == 0)
          {
            bulletNumber = 1;
          }
          else
          {
            bulletNumber = 0;
          }
        }
        StartCoroutine(MoveBullet(bulletNumber));
      }

      // Character 2 skips the muzzle bang here; Hit shows it instead when something is struck.
      if (chosenChar != 2)
      {
        StartCoroutine(Bang());
      }

      // Scans tiles 1 to weaponRange outward, 0.05 s apart, never the player's own tile. A target
      // counts when its x and z are within 0.75 of the tile centre; height is ignored. Every
      // target on the same tile is hit.
      for (int bulletPosition = 1; bulletPosition <= weaponRange; bulletPosition++)
      {
        yield return new WaitForSeconds(0.05F);
        for (int i = 0; i < targetList.Count; i++)
        {
          Transform target = targetList[i];
          switch (shootDirection)
          {
            case 0:
              damageArea = new Vector3(currentPlayerTile.x, 0, currentPlayerTile.z + bulletPosition);
              break;

            case 1:
              damageArea = new Vector3(currentPlayerTile.x, 0, currentPlayerTile.z - bulletPosition);
              break;

            case 2:
              damageArea = new Vector3(currentPlayerTile.x - bulletPosition, 0, currentPlayerTile.z);
              break;

            case 3:
              damageArea = new Vector3(currentPlayerTile.x + bulletPosition, 0, currentPlayerTile.z);
              break;
          }

          if (target.position.x <= damageArea.x + 0.75F)
          {
            if (target.position.x >= damageArea.x - 0.75F)
            {
              if (target.position.z <= damageArea.z + 0.75F)
              {
                if (target.position.z >= damageArea.z - 0.75F)
                {
                  if (hasBullet)
                  {
                    activeBullet.gameObject.SetActive(false);
                  }
                  Hit(target, transform, weaponPower, hitSound, ricochetSound, weaponRange);
                  hits++;
                }
              }
            }
          }
        }

        // A non-penetrating shot stops after the first tile that hit something; a penetrating shot
        // carries on through the full range.
        if (penetratorBullet == false)
        {
          if (hits > 0)
          {
            hits = 0;
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Holds canAttack false for fireRate seconds, which sets the shortest gap between shots.
  /// </summary>
  IEnumerator SetFireRateTimer()
  {
    canAttack = false;
    yield return new WaitForSeconds(fireRate);
    canAttack = true;
  }

  IEnumerator EnableMovement()
  {
    yield return new WaitForSeconds(stepRate);
    canMove = true;
  }

  /// <summary>
  /// Plays the reload sound for firearm types; melee has none.
  /// </summary>
  void Reload()
  {
    if (weaponType == 0)
    {
      Audio.manager.Play("revolverReload");
    }
    else if (weaponType == 1)
    {
      Audio.manager.Play("shotgunReload");
    }
  }

  /// <summary>
  /// Shared damage router for the player's shots, enemy shots and explosions. A null attacker, such
  /// as a bomb, counts as neither an enemy nor a player attack, so only player attacks change karma
  /// or player stats. It dispatches on the target's tag.
  /// </summary>
  public void Hit(Transform target, Transform attacker, int damageAmount = 1, string hitSFX = null, string ricochetSFX = "ricochet", int range = 1)
  {
    bool enemyAttack = false;
    bool playerAttack = false;
    if ((attacker != transform) && (attacker != null))
    {
      enemyAttack = true;
    }
    if (attacker == transform)
    {
      playerAttack = true;
    }

    if (enemyAttack)
    {
      Debug.Log("<i><color=brown>Enemy attacked " + target.name + "</color></i>", target);
    }
    else
    {
      if (chosenChar == 2)
      {
        StartCoroutine(Bang());
      }
      Debug.Log("<i><color=darkblue>Player attacked " + target.name + "</color></i>", target);
    }

    switch (target.tag)
    {
      case "Player":
        // Only enemy attacks hurt the player here; explosions damage the player directly in
        // Explode.
        if (enemyAttack)
        {
          TakeDamage(damageAmount);
        }
        break;

      case "Enemy":
        // Enemies are damaged only when on the same side of an interior as the player. An enemy
        // hit by another enemy is marked as trapped. The kill events below are counted even when
        // the inside check fails.
        if (attacker != target)
        {
          Enemy enemyTarget = target.GetComponent<Enemy>();
          if (enemyAttack) { enemyTarget.wasTrapped = true; }

          if (enemyTarget.isInside == isInside)
          {
            enemyTarget.TakeDamage(damageAmount);

            if (enemyTarget.police)
            {
              if (playerAttack)
              {
                level.ChangeKarma(1);
              }
            }

            Stats.manager.killedBandits++;

            if (chosenChar == 4 || chosenChar == 8 || chosenChar == 12)
            {
              Achievements.Unlock("YOUR_ACHIEVEMENT_ID_08", "Natives do it better", 1);
            }

            if (Game.manager.isOnSecondChance)
            {
              if (enemyTarget.police == false)
              {
                Stats.manager.killedBanditsOnSecondChance++;

                if (Stats.manager.killedBanditsOnSecondChance == 3)
                {
                  Achievements.Unlock("YOUR_ACHIEVEMENT_ID_09", "Undead avenger");
                }
              }
            }
          }
        }

        Events.Increment(Events.killedBandits);
        if (weaponType == 0)
        {
          Events.Increment(Events.killedBanditsRevolver);
        }
        if (weaponType == 1)
        {
          Events.Increment(Events.killedBanditsShotgun);
        }
        if (weaponType == 2)
        {
          Events.Increment(Events.killedBanditsMeelee);
        }
        break;

      case "Cactus":
        cactusCrash.position = target.position;
        cactusCrash.GetChild(0).GetComponent<ParticleSystem>().Play();
        target.GetChild(0).gameObject.SetActive(false);
        // Random.Range with integers excludes the upper bound, so one of children 1, 2 or 3
        // becomes the broken cactus. It leaves the target list but its tile is not freed.
        target.GetChild(Random.Range(1, 4)).gameObject.SetActive(true);
        level.targetList.Remove(target);
        Audio.manager.Play("cactus");
        if (attacker == transform)
        {
          Stats.manager.destroyedCactus++;
        }
        Events.Increment(Events.destroyedCactus);
        break;

      // Hard props only ricochet; the well also plays a bucket sound and, for bullets, sparks with
      // a different ricochet. Enemy shots that land here count as misses.
      case "HardProp":
        if (target.name == "well")
        {
          Audio.manager.Play("bucket");
          if (hasBullet)
          {
            ricochetSFX = "ricochet03";
            sparks.position = target.position;
            sparks.GetChild(0).GetComponent<ParticleSystem>().Play();
          }
          target.GetComponent<Animator>().SetTrigger("hit");
        }

        else if (target.name == "safe" || target.name == "giftSafe")
        {
          sparks.position = target.position;
          sparks.GetChild(0).GetComponent<ParticleSystem>().Play();
        }
        Audio.manager.Play(ricochetSFX);

        if (enemyAttack)
        { //Increment enemy count of missed shots
          attacker.GetComponent<Enemy>().missedShots += 1;
        }
        if (playerAttack)
        { //Increment stat hardHits
          Stats.manager.hardHits += 1;
          // The achievement is requested on the fifth hard hit and on every one after it.
          if (Stats.manager.hardHits >= 5)
          {
            Achievements.Unlock("YOUR_ACHIEVEMENT_ID_10");
          }
        }
        break;

      case "Rock":
        rocks.position = target.position;
        rocks.GetChild(0).GetComponent<ParticleSystem>().Play();
        Audio.manager.Play(ricochetSFX);

        if (enemyAttack)
        { //Increment enemy count of missed shots
          attacker.GetComponent<Enemy>().missedShots += 1;
        }
        if (playerAttack)
        { //Increment stat hardHits
          Stats.manager.hardHits += 1;
          if (Stats.manager.hardHits >= 5)
          {
            Achievements.Unlock("YOUR_ACHIEVEMENT_ID_10");
          }
        }
        break;

      case "Horse":
        if (enemyAttack)
        { //Increment enemy count of missed shots
          attacker.GetComponent<Enemy>().missedShots += 1;
        }
        Audio.manager.Play("horse");
        level.DropBlood(target.position);
        if (playerAttack)
        {
          level.ChangeKarma(1);
        }
        break;

      case "Bomb":
        // The bomb leaves the target list before exploding so its own blast cannot hit it again;
        // neighbouring bombs chain through this same case.
        level.targetList.Remove(target);
        StartCoroutine(Explode(target));
        explosion.position = target.position;
        explosion.GetChild(0).GetComponent<ParticleSystem>().Play();
        explosion.GetChild(1).GetComponent<ParticleSystem>().Play();
        Audio.manager.Play("bomb");
        if (playerAttack)
        {
          Stats.manager.explodedBarrels++;
          if (Stats.manager.explodedBarrels >= 3)
          {
            Achievements.Unlock("YOUR_ACHIEVEMENT_ID_11");
          }
          Events.Increment(Events.explodedBarrels);
        }
        break;

      // Any animal hit by the player counts as an innocent kill, but only big animals cost karma.
      case "Animal":
        var animal = target.GetComponent<Animal>();
        if (playerAttack)
        {
          Stats.manager.killedInnocents += 1;
        }

        animal.TakeDamage(damageAmount);
        if ((playerAttack) && (animal.bigAnimal))
        {
          level.ChangeKarma(1);
        }
        break;

      case "Toilet":
        target.GetComponent<Toilet>().Break();
        break;

      case "Box":
        boxCrash.position = target.position;
        boxCrash.GetComponent<ParticleSystem>().Play();
        target.GetChild(0).gameObject.SetActive(false);
        target.GetChild(1).gameObject.SetActive(true);
        level.targetList.Remove(target);
        level.freeTiles.Add(target.position);
        Audio.manager.Play("box");
        level.DropLoot(target.position);
        Stats.manager.destroyedBoxes++;
        Events.Increment(Events.destroyedBoxes);
        break;

      case "Piano":
        target.GetComponent<Piano>().Fall();
        if (playerAttack)
        {
          level.ChangeKarma(1);
        }
        break;

      case "Musician":
        target.GetComponent<Musician>().Fall();
        if (playerAttack)
        {
          level.ChangeKarma(1);
        }
        break;

      case "Civilian":
        bool innocentKilled = false;
        if (target.GetComponent<Civilian>())
        {
          var innocent = target.GetComponent<Civilian>();
          if (innocent.isInside == isInside)
          {
            if (playerAttack)
            {
              Stats.manager.killedInnocents += 1;
            }
            innocentKilled = true;
            innocent.TakeDamage(damageAmount);
            // Immortal or wanted civilians take damage without costing karma.
            if ((innocent.immortal) || (innocent.wanted))
            {
              innocentKilled = false;
            }
          }
        }

        //Hit NPC demo character
        else if (target.GetComponent<DemoChar>())
        {
          target.GetComponent<DemoChar>().TakeDamage(damageAmount);
        }

        if (playerAttack)
        {
          if (innocentKilled)
          {
            level.ChangeKarma(1);
          }
        }
        break;

      case "Target":
        // Tutorial targets lower the enemy count, which is what lets MoveTo start the next
        // tutorial step.
        Level.manager.enemyCount--;
        Audio.manager.Play("woodHit");
        target.GetComponent<TutorialTarget>().Fall();
        break;

      case "GoldNugget":
        Audio.manager.Play(ricochetSFX);
        int damage = 0;
        // Melee model 3 deals 2 to gold nuggets; every other weapon deals 1, whatever its power.
        if ((weaponType == 2) && (weaponModel == 3))
        { //has metal detector
          damage = 2;
        }
        else
        {
          damage = 1;
        }

        target.GetComponent<GoldNugget>().TakeDamage(damage);
        sparks.position = target.position;
        sparks.GetChild(0).GetComponent<ParticleSystem>().Play();
        break;
    }

    if (target.tag != null)
    {
      Audio.manager.Play(hitSFX);
    }
  }

  /// <summary>
  /// Shakes the camera, swaps the bomb's visuals, waits 0.3 s, frees the bomb tile, then deals 2
  /// damage through Hit with no attacker to every target strictly within 1.5 units on x and z. For
  /// a bomb at (5, 0, 5), x must lie between 3.5 and 6.5, so the 3x3 block of tiles around it is
  /// hit.
  /// </summary>
  public IEnumerator Explode(Transform bomb)
  {
    Vector3 bombPosition = bomb.position;
    level.mainCamera.GetComponent<Animation>().Play();
    bomb.GetChild(0).gameObject.SetActive(false);
    bomb.GetChild(2).gameObject.SetActive(true);
    yield return new WaitForSeconds(0.3F);
    bomb.GetChild(1).gameObject.SetActive(true);

    bombHitTarget.Clear();
    List<Transform> targetList = level.targetList;
    level.freeTiles.Add(bombPosition);

    for (int i = 0; i < targetList.Count; i++)
    {
      Transform target = targetList[i];
      explosionAreaMax = bombPosition + new Vector3(1.5F, 0, 1.5F);
      explosionAreaMin = bombPosition - new Vector3(1.5F, 0, 1.5F);

      if (target.position.x < explosionAreaMax.x)
      {
        if (target.position.x > explosionAreaMin.x)
        {
          if (target.position.z < explosionAreaMax.z)
          {
            if (target.position.z > explosionAreaMin.z)
            {
              bombHitTarget.Add(target);
            }
          }
        }
      }
    }

    for (int i = 0; i < bombHitTarget.Count; i++)
    {
      Hit(bombHitTarget[i], null, 2);
    }

    // The player is checked separately because Hit does not damage the player when there is no
    // attacker.
    if (currentPlayerTile.x < explosionAreaMax.x)
    {
      if (currentPlayerTile.x > explosionAreaMin.x)
      {
        if (currentPlayerTile.z < explosionAreaMax.z)
        {
          if (currentPlayerTile.z > explosionAreaMin.z)
          {
            TakeDamage(2);
          }
        }
      }
    }
  }

  /// <summary>
  /// Runs 0.5 s after the hit. It drops the horse on its side, lowers the rider, removes the extra
  /// life and clears the saved upgrade, so the next SetWeapons starts without the horse.
  /// </summary>
  void LoseHorse()
  {
    horse.transform.parent = null;
    horse.transform.position = new Vector3(horse.transform.position.x, 0.1F, horse.transform.position.z);
    horse.transform.eulerAngles = new Vector3(0, horse.transform.eulerAngles.y, 90);
    mesh.localPosition = Vector3.zero;
    level.DropBlood(horse.transform.position);
    initialLifeCount--;
    hasHorse = false;
    PlayerPrefs.SetInt("cu", 0);
    Weapons.manager.chosenUpgradeImage.enabled = false;
  }

  /// <summary>
  /// Ignored at zero lives or in god mode. With a horse the horse is lost; otherwise the hat falls
  /// onto the tile and joins the loot list, so stepping there later returns it.
  /// </summary>
  public void TakeDamage(int damageAmount = 1)
  {

    if (lifeCount > 0 && !Game.manager.godMode)
    {
      bloodParent = null;
      if (hasHorse)
      { //Lose horse
        Audio.manager.Play("horse");
        Invoke("LoseHorse", 0.5F);
      }
      else
      {
        if (hat.parent == head)
        { //Drop hat
          level.lootInScene.Add(hat);
          hat.parent = null;
          hat.position = currentPlayerTile;
        }
      }

      if (isInside)
      { //Bleed inside interior
        bloodParent = Level.manager.currentInterior;
      }

      level.DropBlood(currentPlayerTile, 0, bloodParent);
      // Plays the loss animation on the topmost remaining icon, once per point of incoming damage.
      for (int i = 0; i < damageAmount; i++)
      {
        lifeIcon[lifeCount - 1].GetComponent<Animation>().Play("lifeLoss");
      }

      // Trouble time triples damage after the icons animate: 1 damage with 3 lives brings
      // lifeCount to 0 and starts Die.
      if (Level.manager.troubleTime)
      {
        damageAmount *= 3;
      }

      if (lifeCount > 0)
      {
        lifeCount -= damageAmount;
      }

      if (lifeCount <= 0)
      {
        if (chosenChar == 1)
        {
          Audio.manager.Play("mexicanFall");
        }
        StartCoroutine(Die());
      }
      Debug.Log("<color=red>Player took: " + damageAmount + " of damage</color>");
      StartCoroutine(FixLifePosition());
    }
  }

  /// <summary>
  /// After 0.35 s, centres the remaining icons: three in a row with the fourth below, two at plus
  /// and minus 45, one in the middle. Zero lives leaves them in place.
  /// </summary>
  IEnumerator FixLifePosition()
  {
    yield return new WaitForSeconds(0.35F);
    if (lifeCount == 4)
    {
      lifeIcon[0].transform.localPosition = new Vector3(-90, 0, 0);
      lifeIcon[1].transform.localPosition = new Vector3(0, 0, 0);
      lifeIcon[2].transform.localPosition = new Vector3(90, 0, 0);
      lifeIcon[3].transform.localPosition = new Vector3(0, -85, 0);
    }
    else if (lifeCount == 3)
    {
      lifeIcon[0].transform.localPosition = new Vector3(-90, 0, 0);
      lifeIcon[1].transform.localPosition = new Vector3(0, 0, 0);
      lifeIcon[2].transform.localPosition = new Vector3(90, 0, 0);
    }
    else if (lifeCount == 2)
    {
      lifeIcon[0].transform.localPosition = new Vector3(-45, 0, 0);
      lifeIcon[1].transform.localPosition = new Vector3(45, 0, 0);
    }
    else if (lifeCount == 1)
    {
      lifeIcon[0].transform.localPosition = new Vector3(0, 0, 0);
    }
  }

  /// <summary>
  /// Hides the life icons, disables this component so Update stops reading touches, blocks moving
  /// and attacking, plays the fall, and offers the second chance after one second.
  /// </summary>
  IEnumerator Die()
  {
    MainUI.manager.attackButton.SetActive(false);
    for (int k = 0; k < initialLifeCount; k++)
    {
      lifeIcon[k].transform.localScale = Vector2.zero;
    }
    Debug.Log("<color=red>Player died!</color>", gameObject);
    this.enabled = false;
    canMove = false;
    canAttack = false;
    animator.SetTrigger(fallAnimation);
    level.DropBlood(currentPlayerTile, 1, bloodParent);
    yield return new WaitForSeconds(1);

    Game.manager.ShowSecondChance();
  }

  /// <summary>
  /// Hides the previous bang and shows the next child in turn, wrapping at the end; with three
  /// children the order is 1, 2, 0, 1. Each stays visible for 0.35 s.
  /// </summary>
  IEnumerator Bang()
  {
    if (shownBang != null)
    {
      shownBang.SetActive(false);
    }

    if (nextBang < bang.childCount - 1)
    {
      nextBang++;
    }
    else
    {
      nextBang = 0;
    }

    shownBang = bang.GetChild(nextBang).gameObject;
    shownBang.SetActive(true);
    yield return new WaitForSeconds(0.35F);
    shownBang.SetActive(false);
  }
}
