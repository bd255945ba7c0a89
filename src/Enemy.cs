/*
 * Drives one grid-based enemy. Start registers it with the Level count, rolls its health and
 * builds its body, weapon and optional horse through SetEnemyModel and SetWeapons, then calls
 * FakeUpdate every movementInterval. Each tick either fires from a fixed facing (onlyAttack) or
 * runs NextMove, which picks a direction code 1–4 from targetAlignment or the sharp/random chooser
 * and starts the Rotate, Attack and MoveTo coroutines. These coroutines coordinate through shared
 * fields: currentEnemyTile, shootDirection, canMove and canAttack, with missedMoves feeding back
 * into the chooser. TakeDamage, GetTrapped, Die and Exit keep Level's freeTiles, targetList and
 * enemyCount in step with the enemy's life.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    //Level
    private Level level;
    //GameObjects
    private Transform mesh;
    /// <summary>
    /// Child 1 of the enemy; its children are the muzzle-flash sprites that Bang cycles through,
    /// and SetWeapons gives all of them the bangSprites entry for weaponType.
    /// </summary>
    private Transform bang;
    /// <summary>
    /// Child 2, shown once by ShowAlertSign; its child 1, if it has a SpriteRenderer, gets a toilet
    /// or mad emoji in SetEnemyModel.
    /// </summary>
    private GameObject alertSign;
    /// <summary>
    /// First child of the head bone; TakeDamage hides it on any hit taken without a horse.
    /// </summary>
    private Transform hat;
    private string attackSound;
    private string hitSound;
    private string ricochetSound;
    public bool police;
    public bool onlyAttack;
    private bool hasHat = true;
    /// <summary>
    /// Hit points. Start overwrites it for non-duellers, the horse upgrade raises it to 2, and
    /// every check in this class treats lifeCount of zero or below as dead.
    /// </summary>
    public int lifeCount = 1;
    [Header("Atributos de vida")]
    public bool dueller;
    [Header("Atributos de loot")]
    public int lootType;
    public bool shouldMove = true;
    public bool shouldRotate = true;
    private bool canMove = true;
    /// <summary>
    /// Threshold for smartDirection's 0–9 roll: 3 makes four rolls in ten (0–3) aim at the player.
    /// ShowAlertSign sets it to 10 so every roll aims, and MoveTo reads the value 10 as the sign
    /// that the enemy has been alerted.
    /// </summary>
    private int sharpMoveOdds = 3;
    /// <summary>
    /// Units per second in MoveTo, so a one-unit step takes 0.2 s.
    /// </summary>
    private int movementSpeed = 5;
    /// <summary>
    /// Multiplied by 500 in Rotate, giving 5000 degrees per second.
    /// </summary>
    private int rotationSpeed = 10;
    public float recoveryInterval = 0.35f;
    /// <summary>
    /// Seconds between FakeUpdate calls; MoveTo waits a quarter of it (0.25 s) before stepping.
    /// </summary>
    private float movementInterval = 1f;
    /// <summary>
    /// Target facing last set by Rotate; Start also uses its initial value as the pooled bullet's
    /// rotation.
    /// </summary>
    private Vector3 rotation = new Vector3(0f, 180f, 0f);
    /// <summary>
    /// Unit steps for the direction codes used throughout: 1 = moveRight (−x), 2 = moveLeft (+x), 3
    /// = moveFront (−z), 4 = moveBack (+z).
    /// </summary>
    private Vector3 moveLeft = new Vector3(1, 0, 0);
    private Vector3 moveRight = new Vector3(-1, 0, 0);
    private Vector3 moveFront = new Vector3(0, 0, -1);
    private Vector3 moveBack = new Vector3(0, 0, 1);
    /// <summary>
    /// Facings for the same codes; newRotation maps codes to them, and FakeUpdate maps them back to
    /// shootDirection by exact equality with mesh.eulerAngles.
    /// </summary>
    private Vector3 rotateLeft = new Vector3(0, 90, 0);
    private Vector3 rotateRight = new Vector3(0, 270, 0);
    private Vector3 rotateFront = new Vector3(0, 180, 0);
    private Vector3 rotateBack = new Vector3(0, 0, 0);
    /// <summary>
    /// Cleared by TakeDamage and restored by EnableAttack after recoveryInterval, so a hit enemy
    /// cannot fire for 0.35 s by default.
    /// </summary>
    private bool canAttack = true;
    /// <summary>
    /// Tiles the attack scans; SetWeapons sets 4, 3 or 1, and 1 is treated as melee by MoveTo's
    /// chance shot and Attack's extra sound.
    /// </summary>
    public int weaponRange = 4;
    public float fireRate = 0.5f;
    [Header("Atributos de movimentação")]
    public bool onToilet;
    public int weaponPower = 1;
    /// <summary>
    /// Start reads this after SetEnemyModel, so melee enemies get no pooled bullet; toilet enemies
    /// skip SetWeapons at first and keep the default true.
    /// </summary>
    private bool hasBullet = true;
    public bool isInside;
    /// <summary>
    /// Logical grid tile, updated in MoveTo before the transform arrives; all targeting and damage
    /// math uses it rather than transform.position.
    /// </summary>
    public Vector3 currentEnemyTile;
    private Vector3 lastEnemyTile;
    private Vector3 nextMoveDirection;
    private Vector3 nextRotation;
    [Header("Atributos de arma")]
    private bool dualWeapons;
    /// <summary>
    /// Direction code (1–4) that Attack and MoveBullet fire along; set by Rotate only when Rotate's
    /// conditions pass, and by FakeUpdate for onlyAttack enemies.
    /// </summary>
    private int shootDirection;
    private bool hasFireArm;
    /// <summary>
    /// One pooled bullet shared by every shot of this enemy; MoveBullet flies it and Attack hides
    /// it on a hit.
    /// </summary>
    private Transform bullet;
    //Animator
    [Header("Animations")]
    public RuntimeAnimatorController toiletAnimatorController;
    public string idleAnimation = "idle";
    public string holdAnimation = "hold";
    public string walkkAnimation = "walk";
    public string attackAnimation = "attack";
    public string horseAttackAnimation = "horseAttack";
    public string fallAnimation = "fall";
    private Animator animator;
    //Others
    private Character character;
    public GameObject spawner;
    private Transform newMesh;
    private Transform head;
    private Vector3 hatPosition;
    int chosenEnemy;
    private GameObject leftWeapon;
    private GameObject rightWeapon;
    private GameObject chosenWeaponModel;
    private float weaponExitLateral = 0.15f;
    private float weaponExitDistance = 0.5f;
    private bool sharpMoves = true;
    private bool alertRing = true;
    private Vector3 bulletVariation = new Vector3(0.3f, 0f, 0.3f);
    private float bulletSpeed = 20f;
    [Header("Horses")]
    public GameObject horse;
    private bool hasHorse;
    public int weaponType;
    public int weaponUpgrade;
    public int currentHorse;
    private int horseNumber;
    private int weaponModel;

    void Start()
    {
        // The parent is the spawner: OnDisable deactivates it once this enemy has died, and Exit
        // moves it when the enemy is inside.
        spawner = transform.parent.gameObject;
        character = Character.controller;
        level = Level.manager;
        // Every enemy counts toward enemyCount, police or not, as Die and Exit subtract one per
        // enemy whatever the police flag.
        level.enemyCount += 1;
        if (level.duel)
            dueller = true;
        currentEnemyTile = transform.position;
        lastEnemyTile = currentEnemyTile;
        // Duellers keep the lifeCount they already have. Others get 1 before checkpointLevel 2,
        // and afterwards 2 only when Random.Range(0, 3) returns 0, a one-in-three chance.
        if (!dueller)
        {
            if (Level.manager.checkpointLevel < 2)
            {
                lifeCount = 1;
            }
            else
            {
                int chancesOfHealth = Random.Range(0, 3);
                if (chancesOfHealth == 0)
                {
                    lifeCount = 2;
                }
                else
                {
                    lifeCount = 1;
                }
            }
        }
        // Must run before the next lines: it assigns bang and, through SetWeapons, hasBullet.
        SetEnemyModel();
        bang.rotation = Quaternion.Euler(Vector3.zero);
        if (hasBullet)
        {
            // Parented to the enemy so it travels with it; MoveBullet reuses this one object for
            // every shot.
            bullet = ObjectPool.manager.instantiate(ObjectPool.manager.bullet, transform.position, rotation);
            bullet.parent = transform;
        }
        if (onlyAttack)
        {
            // Replaces the fireRate SetWeapons chose, so a stationary shooter fires 0.75–1.25 s
            // after each FakeUpdate.
            fireRate = Random.Range(0.75f, 1.25f);
        }
        // First tick after one movementInterval, then one every movementInterval; the method is
        // invoked by name, so renaming FakeUpdate must be matched here.
        InvokeRepeating("FakeUpdate", movementInterval, movementInterval);
    }

    /// <summary>
    /// Chooses and builds the visible body, then either arms the enemy or parks it in toilet mode.
    /// Karma above 4 forces police; the mesh pool is police first, then dueller, then bandit, with
    /// a uniform pick within it.
    /// </summary>
    private void SetEnemyModel()
    {
        if (level.karma > 4)
        {
            police = true;
        }
        Transform chosenMesh;
        if (police)
        {
            chosenEnemy = Random.Range(0, ObjectPool.manager.policeMesh.Length);
            chosenMesh = ObjectPool.manager.policeMesh[chosenEnemy];
        }
        else if (dueller)
        {
            chosenEnemy = Random.Range(0, ObjectPool.manager.duellerMesh.Length);
            chosenMesh = ObjectPool.manager.duellerMesh[chosenEnemy];
        }
        else
        {
            chosenEnemy = Random.Range(0, ObjectPool.manager.banditMesh.Length);
            chosenMesh = ObjectPool.manager.banditMesh[chosenEnemy];
        }
        // Relies on the prefab's child order: 0 is the mesh holder, 1 the bang sprites, 2 the
        // alert sign.
        mesh = transform.GetChild(0);
        bang = transform.GetChild(1);
        alertSign = transform.GetChild(2).gameObject;
        alertSign.transform.eulerAngles = Vector3.zero;
        if (alertSign.transform.GetChild(1).GetComponent<SpriteRenderer>() != null)
        {
            if (onToilet)
            {
                alertSign.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = ObjectPool.manager.toiletEmojis[Random.Range(0, ObjectPool.manager.toiletEmojis.Length)];
            }
            else
            {
                alertSign.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite = ObjectPool.manager.madEmojis[Random.Range(0, ObjectPool.manager.madEmojis.Length)];
            }
        }
        // The body is a fresh copy at the holder's origin; only the holder's height is randomised,
        // between 90% and 100%.
        newMesh = Instantiate(chosenMesh);
        newMesh.parent = mesh;
        newMesh.localPosition = new Vector3(0f, 0f, 0f);
        mesh.localScale = new Vector3(1f, Random.Range(0.9f, 1f), 1f);
        // Fixed bone path: the first child of the body's first child is the head, whose first
        // child is the hat.
        head = newMesh.GetChild(0).GetChild(0);
        hat = head.GetChild(0);
        hatPosition = hat.localPosition;
        animator = newMesh.GetComponent<Animator>();
        // Toilet enemies get no weapon yet: they stand still, show the alert sign at once, and
        // ShowAlertSign schedules React, which arms them two seconds later.
        if (!onToilet)
        {
            SetWeapons();
        }
        else
        {
            animator.runtimeAnimatorController = toiletAnimatorController;
            shouldRotate = false;
            shouldMove = false;
            ShowAlertSign();
        }
    }
    /// <summary>
    /// Rolls weaponType (0 revolver, 1 shotgun, 2 melee), weaponModel and weaponUpgrade (0 none, 1
    /// dual guns, 4 horse), then applies stats, sounds, models, upgrade and animator. The rules run
    /// in the order written, so the last matching rule decides the final type.
    /// </summary>
    private void SetWeapons()
    {
        // Melee is likelier indoors: half the time it is melee outright, otherwise a uniform 0–2
        // roll, so melee comes out at 1/2 + 1/6 = 2/3, and revolver and shotgun at 1/6 each.
        if (isInside)
        {
            int chancesOfMelee = Random.Range(0, 2);
            if (chancesOfMelee == 0)
            {
                weaponType = 2;
            }
            else
            {
                weaponType = Random.Range(0, 3);
            }
        }
        else
        {
            // Outdoors the revolver is the default and melee takes one roll in three; past
            // checkpointLevel 2, a one-in-five shotgun roll overrides either.
            weaponType = 0;
            int chancesOfMelee = Random.Range(0, 3);
            if (chancesOfMelee == 0)
            {
                weaponType = 2;
            }
            if (level.checkpointLevel > 2)
            {
                int chancesOfShotgun = Random.Range(0, 5);
                if (chancesOfShotgun == 0)
                {
                    weaponType = 1;
                }
            }
        }
        // Police never carry melee weapons and fall back to the revolver.
        if ((police) && (weaponType == 2))
        {
            weaponType = 0;
        }
        // Stationary shooters ignore all earlier rolls: revolver, or shotgun with one chance in
        // three.
        if (onlyAttack)
        {
            weaponType = 0;
            int chanceShotgun = Random.Range(0, 3);
            if (chanceShotgun == 0)
            {
                weaponType = 1;
            }
        }
        weaponModel = Random.Range(0, 2);
        // Toilet enemies, including the React call where onToilet is still true, always get
        // shotgun model 0 and hide the first child of the grandparent.
        if (onToilet)
        {
            weaponType = 1;
            weaponModel = 0;
            if (transform.parent.parent.childCount > 0)
            {
                transform.parent.parent.GetChild(0).gameObject.SetActive(false);
            }
        }
        // The melee model follows the module theme: 0 for theme 3, 3 for theme 2, otherwise one of
        // 1, 2 or 4.
        if (weaponType == 2)
        {
            if (level.newModuleTheme == 3)
            {
                weaponModel = 0;
            }
            else if (level.newModuleTheme == 2)
            {
                weaponModel = 3;
            }
            else
            {
                int[] models = { 1, 2, 4 };
                weaponModel = models[Random.Range(0, models.Length)];
            }
        }
        // Applied after every other rule, so a dueller always carries revolver model 2.
        if (dueller)
        {
            weaponType = 0;
            weaponModel = 2;
        }
        // Only revolvers roll an upgrade, and only from checkpointLevel 2. A 0–9 roll of 0–2 gives
        // dual guns (30%); a roll at or above horseOdds gives a horse when outdoors and outside
        // theme 2. With the default 8 that means rolls 8–9 (20%); theme 3 lowers it to 7, and
        // theme 5 or police to 6 (40%). If no branch matches, weaponUpgrade keeps its previous
        // value.
        if (weaponType == 0)
        {
            int chanceOfWeaponUpgrade = Random.Range(0, 10);
            int horseOdds = 8;
            if (level.newModuleTheme == 3)
            {
                horseOdds = 7;
            }
            else if (level.newModuleTheme == 5)
            {
                horseOdds = 6;
            }
            if (police)
            {
                horseOdds = 6;
            }
            if (level.checkpointLevel >= 2)
            {
                if (chanceOfWeaponUpgrade <= 2)
                {
                    weaponUpgrade = 1;
                }
                else if ((chanceOfWeaponUpgrade >= horseOdds) && (level.newModuleTheme != 2) && (!isInside))
                {
                    weaponUpgrade = 4;
                }
            }
           
        }
        string weaponName = null;
        // Sets per-type stats: revolver has power 1, range 4 and fireRate 0.3; shotgun 2, 3 and
        // 0.6; melee 2, 1 and 0.3 with no bullet.
        switch (weaponType)
        {
            case 0:
                weaponName = "Revolver";
                attackSound = "pistol01";
                ricochetSound = "ricochet";
                hitSound = null;
                weaponPower = 1;
                weaponRange = 4;
                fireRate = 0.3f;
                weaponExitLateral = 0.15f;
                weaponExitDistance = 0.5f;
                hasBullet = true;
                hasFireArm = true;
                chosenWeaponModel = Weapons.manager.revolvers[weaponModel];
                break;
            case 1:
                weaponName = "Shotgun";
                attackSound = "shotgun01";
                ricochetSound = "ricochet";
                hitSound = null;
                // Shotguns cannot be dual-wielded, so a dual roll becomes no upgrade.
                if (weaponUpgrade == 1)
                {
                    weaponUpgrade = 0;
                }
                weaponPower = 2;
                weaponRange = 3;
                fireRate = 0.6f;
                weaponExitLateral = 0.05f;
                weaponExitDistance = 1f;
                hasBullet = true;
                hasFireArm = true;
                chosenWeaponModel = Weapons.manager.shotguns[weaponModel];
                break;
            case 2:
                weaponName = "Meelee";
                attackSound = "butcherSwing";
                ricochetSound = "ricochetBladeMelee";
                hitSound = "stab";
                if (weaponModel == 0)
                {
                    attackSound = "macheteSwing";
                }
                else if (weaponModel == 2)
                {
                    attackSound = "butcherSwing";
                    ricochetSound = "hammerRicochet";
                    hitSound = "hammerSlam";
                }
                // Melee drops upgrades 1–3, so only the horse (4) can survive.
                if ((weaponUpgrade == 1) || (weaponUpgrade == 2) || (weaponUpgrade == 3))
                {
                    weaponUpgrade = 0;
                }
                weaponPower = 2;
                weaponRange = 1;
                fireRate = 0.3f;
                hasBullet = false;
                hasFireArm = false;
                chosenWeaponModel = Weapons.manager.meelee[weaponModel];
                break;
        }
        string weaponUpgradeMessage = null;
        switch (weaponUpgrade)
        {
            case 0:
                weaponUpgradeMessage = "No upgrades";
                Weapons.manager.upgradeSelector.GetComponent<WeaponSelector>().RefreshPosition();
                break;
            case 1:
                weaponUpgradeMessage = "Dual guns";
                dualWeapons = true;
                // Dual guns fire faster than the single revolver's 0.3.
                fireRate = 0.2f;
                break;
            case 4:
                //Horse
                weaponUpgradeMessage = "a Horse";
                hasHorse = true;
                horseNumber = Random.Range(0, 3);
                mesh.localPosition = new Vector3(0f, 0.25f, 0f);
                // An existing horse is reused only if it matches the new roll; otherwise the old
                // one is destroyed and the pool's model instantiated.
                if ((horse == null) || (horseNumber != currentHorse))
                {
                    Destroy(horse);
                    horse = Instantiate(ObjectPool.manager.horseMesh[horseNumber]);
                }
                else
                {
                    horse.SetActive(true);
                }
                // A rider gets a second life point, which the first hit consumes while LoseHorse
                // unseats it.
                if (lifeCount < 2)
                {
                    lifeCount++;
                }
                horse.transform.parent = newMesh;
                horse.transform.position = currentEnemyTile + new Vector3(0f, 0f, 0.05f);
                horse.transform.eulerAngles = newMesh.eulerAngles;
                attackAnimation = horseAttackAnimation;
                currentHorse = horseNumber;
                break;
        }
        // Clears dual and horse state left from an earlier call when this roll did not grant them;
        // the horse is hidden rather than destroyed.
        if (weaponUpgrade != 1)
        {
            dualWeapons = false;
        }
        if (weaponUpgrade != 4)
        {
            hasHorse = false;
            mesh.localPosition = Vector3.zero;
            attackAnimation = "attack";
            if (horse != null)
            {
                horse.SetActive(false);
            }
        }
       

        //ANIMATIONS
        if (animator == null)
        {
            animator = mesh.GetChild(0).GetComponent<Animator>();
        }
        // Fixed bone paths under the first model in the holder: child 3 then 0 is the right hand,
        // child 1 then 0 the left.
        Transform rightHand = mesh.GetChild(0).GetChild(0).GetChild(3).GetChild(0);
        Transform leftHand = mesh.GetChild(0).GetChild(0).GetChild(1).GetChild(0);
        // Each weapon copy gets its own muzzle-fire child, named so it can be found by name.
        rightWeapon = Instantiate(chosenWeaponModel, rightHand);
        rightWeapon.name = "right_weapon";
        GameObject rightFire = Instantiate(Weapons.manager.gunFire, rightWeapon.transform);
        rightFire.name = "right_fire";

        if (dualWeapons)
        {
            leftWeapon = Instantiate(chosenWeaponModel, leftHand);
            leftWeapon.name = "left_weapon";
            GameObject leftFire = Instantiate(Weapons.manager.gunFire, leftWeapon.transform);
            leftFire.name = "left_fire";
            
            // Both branches schedule the same delayed SetAnimatorController call, after the weapon
            // objects exist.
            Invoke("SetAnimatorController", 0.01f);
        }
        else
        {
            Invoke("SetAnimatorController", 0.01f);
        }
       
        for (int i = 0; i < bang.childCount; i++)
        {
            // All bang sprites share one image, indexed by weaponType.
            bang.GetChild(i).GetComponent<SpriteRenderer>().sprite = ObjectPool.manager.bangSprites[weaponType];
        }
    }

    /// <summary>
    /// Picks the controller from weaponType, dualWeapons and weaponModel; melee model 4 is the only
    /// one that uses the knife controller.
    /// </summary>
    private void SetAnimatorController()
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
            if (weaponModel == 4)
            {
                animator.runtimeAnimatorController = Weapons.manager.knifeAnimatorController;
            }
            else
            {
                animator.runtimeAnimatorController = Weapons.manager.meeleeAnimatorController;
            }
        }
    }

    /// <summary>
    /// Disabling the enemy ends it for good: Exit unregisters it, the object is destroyed, and a
    /// dead enemy also turns off its spawner.
    /// </summary>
    private void OnDisable()
    {
        Exit();
        Destroy(gameObject);
        if (lifeCount <= 0)
        {
            spawner.SetActive(false);
        }
    }
    
    /// <summary>
    /// Passes the current alignment code into NextMove, or 0 when the enemy is not on the player's
    /// row or column, so an aligned enemy faces the player directly.
    /// </summary>
    private void FakeUpdate()
    {
        if (!onlyAttack)
        {
            NextMove(targetAlignment());
        }
        else
        {
            //Shooter update
            if (mesh.eulerAngles == rotateRight)
            {
                shootDirection = 1;
            }
            else if (mesh.eulerAngles == rotateLeft)
            {
                shootDirection = 2;
            }
            else if (mesh.eulerAngles == rotateBack)
            {
                shootDirection = 4;
            }
            else if (mesh.eulerAngles == rotateFront)
            {
                shootDirection = 3;
            }
            // If no facing matched exactly, shootDirection keeps its last value; the shot comes
            // fireRate seconds after the tick.
            StartCoroutine(Attack(fireRate));
        }
    }

    /// <summary>
    /// Returns a direction code. With sharpMoves on, it rolls 0–9 and aims when the roll is at most
    /// sharpMoveOdds; with sharpMoves off, the roll is forced to 100, so it always wanders with a
    /// uniform 1–4. An aimed pick uses the longer axis, or the shorter one if revertOrder is passed
    /// or a move was missed; that case also clears missedMoves.
    /// </summary>
    private int smartDirection(bool revertOrder = false)
    {
        if (sharpMoves)
        {
            sharpChance = Random.Range(0, 10);
        }
        else
        {
            sharpChance = 100;
        }
        
        if (sharpChance <= sharpMoveOdds)
        {
            //Se for sharp
            float enemyX = currentEnemyTile.x;
            float playerX = character.currentPlayerTile.x;
            float enemyZ = currentEnemyTile.z;
            float playerZ = character.currentPlayerTile.z;
            // Stored in fields because longestDirection and shortestDirection read them.
            differenceX = Mathf.Abs(playerX - enemyX);
            differenceZ = Mathf.Abs(playerZ - enemyZ);
            if (missedMoves > 0)
            {
                revertOrder = true;
                missedMoves = 0;
            }
            if (!revertOrder)
            {
                return longestDirection();
            }
            else
            {
                return shortestDirection();
            }
        }
        else
        {
            return Random.Range(1, 5);
        }
    }
    /// <summary>
    /// Closes the larger gap first. Example: enemy (0,0,0), player (1,0,3) gives dx 1 &lt; dz 3
    /// with the enemy's z below the player's, so the result is code 4 (+z). An equal coordinate on
    /// the chosen axis falls through to the other axis; equal gaps return a random code without
    /// checkAndConfirmDirection.
    /// </summary>
    private int longestDirection()
    {
        if (differenceX < differenceZ)
        {
            if (currentEnemyTile.z > character.currentPlayerTile.z)
            {
                return checkAndConfirmDirection(3);
            }
            else if (currentEnemyTile.z < character.currentPlayerTile.z)
            {
                return checkAndConfirmDirection(4);
            }
            else if (currentEnemyTile.x > character.currentPlayerTile.x)
            {
                return checkAndConfirmDirection(1);
            }
            else
            {
                return checkAndConfirmDirection(2);
            }
        }
        else if (differenceX > differenceZ)
        {
            if (currentEnemyTile.x > character.currentPlayerTile.x)
            {
                return checkAndConfirmDirection(1);
            }
            else if (currentEnemyTile.x < character.currentPlayerTile.x)
            {
                return checkAndConfirmDirection(2);
            }
            else if (currentEnemyTile.z > character.currentPlayerTile.z)
            {
                return checkAndConfirmDirection(3);
            }
            else
            {
                return checkAndConfirmDirection(4);
            }
        }
        return Random.Range(1, 5);
    }
    /// <summary>
    /// Mirror of longestDirection that closes the smaller gap first: in the same example dx 1 &lt;
    /// dz 3 sends it along x, and the enemy's x below the player's picks code 2 (+x).
    /// </summary>
    private int shortestDirection()
    {
        if (differenceX > differenceZ)
        {
            if (currentEnemyTile.z > character.currentPlayerTile.z)
            {
                return checkAndConfirmDirection(3);
            }
            else if (currentEnemyTile.z < character.currentPlayerTile.z)
            {
                return checkAndConfirmDirection(4);
            }
            else if (currentEnemyTile.x > character.currentPlayerTile.x)
            {
                return checkAndConfirmDirection(1);
            }
            else
            {
                return checkAndConfirmDirection(2);
            }
        }
        else if (differenceX < differenceZ)
        {
            if (currentEnemyTile.x > character.currentPlayerTile.x)
            {
                return checkAndConfirmDirection(1);
            }
            else if (currentEnemyTile.x < character.currentPlayerTile.x)
            {
                return checkAndConfirmDirection(2);
            }
            else if (currentEnemyTile.z > character.currentPlayerTile.z)
            {
                return checkAndConfirmDirection(3);
            }
            else
            {
                return checkAndConfirmDirection(4);
            }
        }
        return Random.Range(1, 5);
    }
    /// <summary>
    /// Returns the code unchanged, or one drawn from smartDirection when given 0, and sets
    /// positionToMove to the step toward the player on that axis. Code 1 normally means −x but
    /// becomes +x when the player lies to the +x side. readyToShoot turns true only if that step
    /// would land on the player's tile; the move itself uses newPosition.
    /// </summary>
    private int checkAndConfirmDirection(int direction = 0)
    {
        int finalDirection = direction;
        //Para não ser passado o parâmetro. Nesses specific cases vai ser sempre randon, ou pelo sharp ou pelo normal.
        if (direction == 0)
        {
            finalDirection = smartDirection();
        }
        if (finalDirection == 1)
        {
            positionToMove = moveRight;
            if (currentEnemyTile.x < character.currentPlayerTile.x)
            {
                positionToMove = moveLeft;
            }
        }
        if (finalDirection == 2)
        {
            positionToMove = moveLeft;
            if (currentEnemyTile.x > character.currentPlayerTile.x)
            {
                positionToMove = moveRight;
            }
        }
        if(finalDirection == 3)
        {
            positionToMove = moveFront;
            if (currentEnemyTile.z < character.currentPlayerTile.z)
            {
                positionToMove = moveBack;
            }
        }
        if(finalDirection == 4)
        {
            positionToMove = moveBack;
            if (currentEnemyTile.z > character.currentPlayerTile.z)
            {
                positionToMove = moveFront;
            }
        }
        if (character.currentPlayerTile == currentEnemyTile + positionToMove)
        {
            readyToShoot = true;
        }
        return finalDirection;
    }
    private int missedMoves;
    private int sharpChance;
    /// <summary>
    /// Code 0 or any unknown value gives Vector3.zero, which is the same facing as rotateBack.
    /// </summary>
    private Vector3 newRotation(int direction)
    {
        if (direction == 1)
        {
            return rotateRight;
        }
        else if (direction == 2)
        {
            return rotateLeft;
        }
        else if (direction == 3)
        {
            return rotateFront;
        }
        else if (direction == 4)
        {
            return rotateBack;
        }
        return Vector3.zero;
    }
    private Vector3 nextStep;
    /// <summary>
    /// Read by NextMove, where 2 or more locks sharp moves; this class only resets it.
    /// </summary>
    public int missedShots;
    /// <summary>
    /// Set just before a trap's TakeDamage call, which clears it at its end.
    /// </summary>
    public bool wasTrapped;
    public int timesOnSameTile;
    /// <summary>
    /// Stores the step in nextStep and returns the neighbouring tile; code 0 returns the current
    /// tile.
    /// </summary>
    private Vector3 newPosition(int direction)
    {
        if (direction == 1)
        {
            nextStep = moveRight;
        }
        else if (direction == 2)
        {
            nextStep = moveLeft;
        }
        else if (direction == 3)
        {
            nextStep = moveFront;
        }
        else if (direction == 4)
        {
            nextStep = moveBack;
        }
        else
        {
            nextStep = Vector3.zero;
        }
        return currentEnemyTile + nextStep ;
    }
    public bool readyToShoot;
    private Vector3 positionToMove;
    private float differenceX;
    private float differenceZ;
    /// <summary>
    /// Makes one decision per tick while the game runs and the enemy is alive and allowed to move.
    /// After two missed moves or shots, it drops the sharp chooser for 2 s and clears both
    /// counters. Otherwise readyToShoot comes from isTargetOnRange on the direction's axis (1 for x
    /// codes, 2 for z codes). A ready enemy turns and fires after fireRate; any other turns and
    /// steps one tile, but only if it shares the player's inside/outside state. Being aligned at
    /// the end raises the one-time alert.
    /// </summary>
    private void NextMove(int direction = 0)
    {
        
        if (Game.manager.hasStarted && !Game.manager.isPaused && lifeCount > 0 && shouldMove)
        {
            readyToShoot = false;
            //Continous movement here
            //If it doesnt have any direction yet
            if (direction == 0)
            {
                direction = checkAndConfirmDirection();
            }
            if ( (missedMoves < 2) && (missedShots < 2) )
            {
                //Only shoot if it's on range and aligned
                if ((direction == 1) || (direction == 2))
                {
                    if (isTargetOnRange() == 1)
                    {
                        readyToShoot = true;
                    }
                    else
                    {
                        readyToShoot = false;
                    }
                }
                else if ((direction == 3) || (direction == 4))
                {
                    if (isTargetOnRange() == 2)
                    {
                        readyToShoot = true;
                    }
                    else
                    {
                        readyToShoot = false;
                    }
                }
                StartCoroutine(Rotate(newRotation(direction), direction));
            }
            else
            {
                //Lock sharp
                sharpMoves = false;
                // In this branch readyToShoot keeps whatever checkAndConfirmDirection set, which
                // is true only when the player is one step away.
                missedShots = 0;
                missedMoves = 0;
                Invoke("EnableSharpMoves", 2f);
            }
            //If its highered in range and alignment (the same thing)
            if (readyToShoot)
            {
                StartCoroutine(Rotate(newRotation(direction), direction));
                StartCoroutine(Attack(fireRate));
            }
            else 
            {
                // direction is never 0 here, so the same code comes back; the call refreshes
                // positionToMove and may set readyToShoot, which the gizmo shows.
                int newDirection = checkAndConfirmDirection(direction);
                StartCoroutine(Rotate(newRotation(newDirection), newDirection));
                if (character.isInside == isInside)
                {
                    StartCoroutine(MoveTo(newPosition(newDirection)));
                }
            }

            //Call alert if the enemy is aligned with player
            if( targetAlignment() != 0)
            {
                ShowAlertSign();
            }
        }
    }

    /// <summary>
    /// Scene-view marker: a red sphere over any enemy whose last decision was to shoot.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (readyToShoot)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(transform.position + new Vector3(0, 0.25f, 0), 0.25f);
        }
    }

    private void EnableSharpMoves()
    {
        sharpMoves = true;
    }

    /// <summary>
    /// After a quarter-interval delay, claims the target tile if Level reports it free. The old
    /// tile is added back to freeTiles and the new one removed before the walk starts, then the
    /// transform walks at movementSpeed until it reaches the target exactly. If the tile is
    /// unchanged afterwards, whether blocked or refused, it counts as a missed move.
    /// </summary>
    IEnumerator MoveTo(Vector3 newPosition)
    {
        //The delay is necessary to smooth movement through grid
        yield return new WaitForSeconds(movementInterval / 4);
        if (!Game.manager.isPaused)
        {
            lastEnemyTile = currentEnemyTile;
            if ((lifeCount > 0) && (canMove) && (level.isTileFree(newPosition, true)))
            {
                Level.manager.freeTiles.Add(currentEnemyTile);
                currentEnemyTile = newPosition;
                Level.manager.freeTiles.Remove(currentEnemyTile);
                animator.SetTrigger("walk");
                while (transform.position != newPosition)
                {
                    yield return 0;
                    transform.position = Vector3.MoveTowards(transform.position, newPosition, movementSpeed * Time.deltaTime);
                }
                // The enemy may have been killed during the walk, so the fall animation plays on
                // arrival.
                if (lifeCount <= 0)
                {
                    animator.SetTrigger(fallAnimation);
                }
                //Check for traps
                if (Level.manager.trapList.Count > 0)
                {
                    // Every trap on the arrival tile starts its own GetTrapped coroutine.
                    for (int i = 0; i < level.trapList.Count; i++)
                    {
                        Transform trap = level.trapList[i];
                        if (trap.position == currentEnemyTile)
                        {
                            StartCoroutine(GetTrapped(trap));
                        }
                    }
                }
            }
            //Enemy is trying to go out the arena bound
            if (currentEnemyTile == lastEnemyTile)
            {
                // A missed move is counted only before the alert (sharpMoveOdds 10 marks an
                // alerted enemy); a ranged enemy also fires with one chance in seven.
                if (sharpMoveOdds != 10)
                {
                    missedMoves++;

                    int shootNow = Random.Range(0, 7);
                    if ((shootNow == 0) && (weaponRange > 1)) //Se não for melee
                    {
                        StartCoroutine(Attack(fireRate));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets the facing and shootDirection first, then turns the mesh at 5000°/s: at 60 fps that is
    /// about 83° per frame, so a 90° turn takes two frames. When paused, dead, mid-attack (canMove
    /// false) or with rotation off, nothing changes, shootDirection included.
    /// </summary>
    IEnumerator Rotate(Vector3 newRotation, int shootDir = 0, bool move = false)
    {
        if (!Game.manager.isPaused && lifeCount > 0 && canMove && shouldRotate)
        {
            rotation = newRotation;
            shootDirection = shootDir;
            while (mesh.transform.rotation != Quaternion.Euler(rotation))
            {
                yield return 0;
                mesh.transform.rotation = Quaternion.RotateTowards(mesh.transform.rotation, Quaternion.Euler(rotation), rotationSpeed * 500 * Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Codes point toward the player, matching the movement codes; coordinates are compared
    /// exactly, and a shared tile counts as code 4.
    /// </summary>
    private int targetAlignment()
    {
        //Return 0 if not, 1 or 2 for xAxis and 3 or 4 for zAxis
        if (currentEnemyTile.x == character.currentPlayerTile.x)
        {
            if (currentEnemyTile.z > character.currentPlayerTile.z)
            {
                return 3;
            }
            else
            {
                return 4;
            }
        }
        else if (currentEnemyTile.z == character.currentPlayerTile.z)
        {
            if (currentEnemyTile.x > character.currentPlayerTile.x)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Returns 1 when in range on x, 2 when in range on z, 0 otherwise. Ranged weapons lose one
    /// tile on the x axis only: a revolver (4) reaches 3 tiles sideways but 4 along z, and a
    /// shotgun 2 and 3, while melee keeps 1 on both. Attack itself still scans the full
    /// weaponRange.
    /// </summary>
    private int isTargetOnRange()
    {
        Vector3 difference;
        difference.x = Mathf.Abs(currentEnemyTile.x - character.currentPlayerTile.x);
        difference.z = Mathf.Abs(currentEnemyTile.z - character.currentPlayerTile.z);
        if ((targetAlignment() == 1) || (targetAlignment() == 2) )
        {
            int xWeaponRange = weaponRange;
            //Treta to enemy to not shoot on melee wepaons
            if (weaponRange > 1)
            {
                xWeaponRange--;
            }
            if (difference.x <= (xWeaponRange))
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        else if( (targetAlignment() == 3) || (targetAlignment() == 4) )
        {
            if (difference.z <= weaponRange)
            {
                return 2;
            }
            else
            {
                return 0;
            }
        }
        return 0;
    }

    /// <summary>
    /// Applies the effect of the trap by its tag; any other tag does nothing. Because TakeDamage
    /// clears wasTrapped at its end, the flag is true only while that damage call, including Die
    /// and DropBlood, runs.
    /// </summary>
    IEnumerator GetTrapped(Transform trap)
    {
        if (lifeCount > 0)
        {
            switch (trap.tag)
            {
                // Without a horse the trap deals 3, which kills any enemy with 3 life or less, and
                // is closed and disabled. A rider takes 1 instead, which costs the horse, and this
                // code leaves the trap untouched.
                case "BearTrap":
                    //Lending horse to counterfire
                    if (!hasHorse)
                    {
                        wasTrapped = true;
                        TakeDamage(3);
                        trap.GetComponent<Trap>().Close();
                        trap.GetComponent<Trap>().DisableTrap();
                        Debug.Log("<color=brown>Enemy killed by bear trap!</color>", trap);
                    }
                    else
                    {
                        TakeDamage(1);
                    }
                    break;
                case "HorseTrap":
                    // Riders are ignored. After the 0.5 s snort, the enemy is kicked only if it
                    // still stands on the trap tile and is still alive.
                    if (!hasHorse)
                    {
                        Audio.manager.Play("horseSnort");
                        yield return new WaitForSeconds(0.5f);
                        Transform horse = trap.parent;
                        horse.GetChild(0).GetComponent<Animator>().SetTrigger("kick");
                        if ((trap.position == currentEnemyTile) && (lifeCount > 0))
                        {
                            wasTrapped = true;
                            TakeDamage(2);
                            Audio.manager.Play("kick");
                            Debug.Log("<color=brown>Enemy got kicked by a horse!</color>", trap);
                        }
                    }
                    break;
                // Unlike the horse trap, riders are bitten too; the bite lands only if the enemy
                // is still on the tile and alive after 0.6 s.
                case "SnakeTrap":
                    Audio.manager.Play("snakeRattle");
                    yield return new WaitForSeconds(0.6f);
                    if ((trap.position == currentEnemyTile) && (lifeCount > 0))
                    {
                        wasTrapped = true;
                        Transform snake = trap.parent;
                        snake.GetChild(0).GetChild(0).GetComponent<Animator>().SetTrigger("attack");
                        TakeDamage(1);
                        Debug.Log("<color=red>Bitten by a snake!</color>", trap);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Acts once per enemy, guarded by alertRing: shows the sign, plays the alert and sets
    /// sharpMoveOdds to 10, so every later sharp roll aims at the player. A toilet enemy also gets
    /// React two seconds later.
    /// </summary>
    private void ShowAlertSign()
    {
        if (alertRing)
        {
            alertSign.SetActive(true);
            sharpMoveOdds = 10;
            Audio.manager.Play("alert");
            if (onToilet)
            {
                Invoke("React", 2f);
            }
            alertRing = false;
        }
    }

    /// <summary>
    /// Order matters: SetWeapons runs while onToilet is still true, so the enemy gets shotgun model
    /// 0. Clearing onToilet afterwards makes Die free its tile and drop loot normally. The pooled
    /// bullet was already made in Start, since hasBullet was still true then.
    /// </summary>
    private void React()
    {
        if (lifeCount > 0)
        {
            shouldMove = true;
            shouldRotate = true;
            SetWeapons();
            onToilet = false;
        }
    }

    /// <summary>
    /// Turns toward the player by the first differing coordinate, x before z, and attacks after
    /// fireRate while the player lives.
    /// </summary>
    private void AimTo()
    {
        if (currentEnemyTile.x < character.currentPlayerTile.x)
        {
            StartCoroutine(Rotate(rotateLeft, 1));
        } else if (currentEnemyTile.x > character.currentPlayerTile.x)
        {
            StartCoroutine(Rotate(new Vector3(0, -90, 0), 2));
        } else if (currentEnemyTile.z > character.currentPlayerTile.z)
        {
            StartCoroutine(Rotate(new Vector3(0, -180, 0), 4));
        } else
        {
            StartCoroutine(Rotate(new Vector3(0, 0, 0), 3));
        }

        if (character.lifeCount > 0)
        {
            StartCoroutine(Attack(fireRate));
        }
    }
    private int bulletNumber;
    Transform activeBullet;
    Vector3 finalBulletPosition;
    /// <summary>
    /// Flies the shared bullet from the tile to a point weaponRange tiles along shootDirection,
    /// offset 0.3 sideways. Along −z the flight is half a tile shorter and along +z half a tile
    /// longer. At 20 units per second, a revolver's 4 tiles take 0.2 s; the bullet is then hidden
    /// at the origin.
    /// </summary>
    IEnumerator MoveBullet(int bulletNumber = 0)
    {
        activeBullet = bullet;
        activeBullet.gameObject.SetActive(true);
        activeBullet.position = currentEnemyTile;
        if (shootDirection == 3)
        {
            finalBulletPosition = currentEnemyTile + (moveFront * (weaponRange - 0.5f)) + new Vector3(bulletVariation.x, 0, 0);
            activeBullet.rotation = Quaternion.Euler(rotateFront);
        }
        if (shootDirection == 4)
        {
            finalBulletPosition = currentEnemyTile + (moveBack * (weaponRange + 0.5f)) + new Vector3(bulletVariation.x, 0, 0);
            activeBullet.rotation = Quaternion.Euler(rotateBack);
        }
        if (shootDirection == 1)
        {
            finalBulletPosition = currentEnemyTile + (moveRight * weaponRange) + new Vector3(0, 0, bulletVariation.z);
            activeBullet.rotation = Quaternion.Euler(rotateRight);
        }
        if (shootDirection == 2)
        {
            finalBulletPosition = currentEnemyTile + (moveLeft * weaponRange) + new Vector3(0, 0, bulletVariation.z);
            activeBullet.rotation = Quaternion.Euler(rotateLeft);
        }
        while (activeBullet.position != finalBulletPosition)
        {
            yield return 0;
            activeBullet.position = Vector3.MoveTowards(activeBullet.position, finalBulletPosition, bulletSpeed * Time.deltaTime);
        }
        activeBullet.gameObject.SetActive(false);
        activeBullet.position = Vector3.zero;
    }

    private Vector3 damageArea;
    /// <summary>
    /// Hits on the tile being scanned; reset before Attack stops.
    /// </summary>
    private int hits;
    /// <summary>
    /// After the delay, fires only while both sides live, canAttack holds and both share
    /// inside/outside state. canMove is cleared so MoveTo and Rotate hold still. The scan walks
    /// tiles 1..weaponRange along shootDirection, 0.05 s apart, and hits every target within half a
    /// tile of the scanned tile. It stops after the first tile with a hit, so nearer targets shield
    /// farther ones. canMove returns 0.5 s later even if nothing fired.
    /// </summary>
    IEnumerator Attack(float delay = 0f)
    {
        yield return new WaitForSeconds(delay);
        if ((lifeCount > 0) && (character.lifeCount > 0) && (canAttack))
        {
            if (!isInside && !character.isInside || isInside && character.isInside)
            {
                GameEvents.StartShooting();
                canMove = false;
                animator.SetTrigger("attack");
                Audio.manager.Play(attackSound);
                // Extra weapon sound by range; a shotgun (3) gets none.
                switch (weaponRange)
                {
                    case 1:
                        Audio.manager.Play("knife");
                        break;
                    case 4:
                        Audio.manager.Play("enemyPistol");
                        break;
                    case 6:
                        Audio.manager.Play("enemyPistol");
                        break;
                }
                if (hasBullet)
                {
                    StartCoroutine(MoveBullet(0));
                }
                StartCoroutine(Bang());
                List<Transform> targetList = Level.manager.targetList;
                for (int bulletPosition = 1; bulletPosition <= weaponRange; bulletPosition++)
                {
                    //Delay for bullet times (unfortunately needed)
                    yield return new WaitForSeconds(0.05f);
                    for (int i = 0; i < targetList.Count; i++)
                    {
                        Transform target = targetList[i];
                        if (shootDirection == 4)
                        {
                            damageArea = new Vector3(currentEnemyTile.x, 0, currentEnemyTile.z + (bulletPosition));
                        }
                        else if (shootDirection == 3)
                        {
                            damageArea = new Vector3(currentEnemyTile.x, 0, currentEnemyTile.z - (bulletPosition));
                        }
                        else if (shootDirection == 1)
                        {
                            damageArea = new Vector3(currentEnemyTile.x - (bulletPosition), 0, currentEnemyTile.z);
                        }
                        else if (shootDirection == 2)
                        {
                            damageArea = new Vector3(currentEnemyTile.x + (bulletPosition), 0, currentEnemyTile.z);
                        }
                        Vector3 limitArea1 = damageArea + new Vector3(0.5f, 0, 0.5f);
                        Vector3 limitArea2 = damageArea - new Vector3(0.5f, 0, 0.5f);
                        Vector3 playerPosition = target.position;
                        if ((playerPosition.x <= limitArea1.x) && (playerPosition.x >= limitArea2.x) && (target.position.z <= limitArea1.z) && (target.position.z >= limitArea2.z))
                        {
                            if (hasBullet)
                            {
                                bullet.gameObject.SetActive(false);
                            }
                            character.Hit(target, transform, weaponPower, hitSound, ricochetSound, weaponRange);
                            hits++;
                        }
                    }
                    
                    if (hits > 0)
                    {
                        hits = 0;
                        break;
                    }
                }
            }
        }
        yield return new WaitForSeconds(0.5f);
        canMove = true;
    }

    /// <summary>
    /// Detaches the horse and lays it on its side at ground height, lowers the rider back to the
    /// ground and drops blood. The horse field still refers to the horse, so a later SetWeapons can
    /// destroy or reactivate it.
    /// </summary>
    private void LoseHorse()
    {
        horse.transform.parent = null;
        horse.transform.position = new Vector3(horse.transform.position.x, 0.1f, horse.transform.position.z);
        horse.transform.eulerAngles = new Vector3(0, horse.transform.eulerAngles.y, 90);
        mesh.localPosition = Vector3.zero;
        level.DropBlood(horse.transform.position, 0);
        hasHorse = false;
    }
    /// <summary>
    /// Every hit blocks attacks for recoveryInterval. Life only goes down while positive, but Die
    /// runs whenever life ends at zero or below. Example: a rider with 2 life takes 1 from a bear
    /// trap, keeps 1 and loses the horse 0.15 s later. A hit without a horse hides the hat instead.
    /// </summary>
    public void TakeDamage(int damageAmount)
    {
        Transform lootShelf = null;
        int died = 0;
        canAttack = false;
        Invoke("EnableAttack", recoveryInterval);
        if (lifeCount > 0)
        {
            lifeCount -= damageAmount;
        }
        if (lifeCount <= 0)
        {
            Audio.manager.Play("death");
            Die();
            died = 1;
        }
        else
        {
            Audio.manager.Play("manHit");
        }
        // For blood, the shelf is the enemy's grandparent; Die uses Level's currentInterior for
        // loot instead.
        if (isInside)
        {
            lootShelf = transform.parent.parent;
        }
        level.DropBlood(currentEnemyTile, died, lootShelf);
        if (hasHorse)
        {
            Invoke("LoseHorse", 0.15f);
        }
        else if (hasHat)
        {
            hat.gameObject.SetActive(false);
        }
        wasTrapped = false;
    }

    private void EnableAttack()
    {
        canAttack = true;
    }

    /// <summary>
    /// Holds canMove false for the given seconds (0.5 by default); since Attack shares the flag,
    /// the first coroutine to finish turns movement back on.
    /// </summary>
    IEnumerator DelayMovement(float seconds = 0.5f)
    {
        canMove = false;
        yield return new WaitForSeconds(seconds);
        canMove = true;
    }

    /// <summary>
    /// Marks the enemy dead and unregisters it: it leaves targetList, its tile returns to freeTiles
    /// unless on the toilet, and enemyCount drops. Loot drops unless it is police or on the toilet:
    /// duellers drop with mode 0 and no shelf, others with mode 2, using the current interior as
    /// shelf when inside. The last enemy to die starts Level.OpenGates.
    /// </summary>
    private void Die()
    {
        lifeCount = 0;
        animator.SetTrigger(fallAnimation);
        level.targetList.Remove(transform);
        if (!onToilet)
        {
            level.freeTiles.Add(currentEnemyTile);
        }
        level.enemyCount -= 1;
        if ( (!police) && (!onToilet) )
        {
            Transform lootShelf = null;
            if (isInside)
            {
                lootShelf = Level.manager.currentInterior;
            }
            if (dueller)
            {
                level.DropLoot(currentEnemyTile, lootType, 0);
            }
            else
            {
                level.DropLoot(currentEnemyTile, lootType, 2, lootShelf);
            }
        }
        if (level.enemyCount <= 0)
        {
            StartCoroutine(level.OpenGates());
            
        }
    }

    /// <summary>
    /// Index of the bang child shown last; Bang advances it before use.
    /// </summary>
    private int nextBang;
    private GameObject shownBang;
    /// <summary>
    /// Shows the bang children in turn for 0.25 s each, hiding the previous one first. The index
    /// advances before use, so with three children the order is 1, 2, 0, 1 and so on.
    /// </summary>
    IEnumerator Bang()
    {
        //Destroy any animation that appeared before and start other
        if (shownBang != null)
        {
            shownBang.SetActive(false);
        }
        if (nextBang < (bang.childCount - 1))
        {
            nextBang++;
        }
        else
        {
            nextBang = 0;
        }
        shownBang = bang.GetChild(nextBang).gameObject;
        shownBang.SetActive(true);
        yield return new WaitForSeconds(0.25f);
        shownBang.SetActive(false);
    }

    /// <summary>
    /// Called from OnDisable. Removes the enemy from targetList, and lowers enemyCount only while
    /// it is alive, since Die already counted a dead one; an enemy inside also leaves its spawner
    /// on its last tile.
    /// </summary>
    private void Exit()
    {
        if (isInside)
        {
            spawner.transform.position = currentEnemyTile;
        }
        level.targetList.Remove(transform);
        if (lifeCount > 0)
        {
            level.enemyCount -= 1;
        }
    }
}
