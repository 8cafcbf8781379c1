using UnityEngine;
 using UnityEngine.UI;
 
 /// <summary>
 /// Desc. - A script which handles the shooting logic for the full gun object.
 /// Usually called in order when a object in the scene has the exact gun object attached to it.
 /// </summary>
 public class Xbox360Shoot : MonoBehaviour, IGunShoot
 {
     /// <summary>
     /// bullet - the bullet prefab
     /// bulletImpact - the bullet impact prefab
     /// ammo - the gun ammo for the weapon (how many bullets the gun can shoot)
     /// gunLocation - the location of the gun relative to it's local position
     /// equipped - determines if the gun has been equipped by another object or not
     /// isFiring - a bool check if the gun fires or not
     /// guiController - the gui controller for the game (invokes sounds effects)
     /// flash - the flash instantiation object
     /// trail - the bullet trail effect
     /// holder - the holder of the gun
     /// </summary>
     public GameObject bullet;
     public GameObject bulletImpact;
     public GameObject ragDoll;
     public int ammo;
     private Vector3 gunLocation;
     private bool equipped;
     private bool isFiring;
     private GameObject guiController;
     private GameObject flash;
     private GameObject trail;
     private GameObject holder;
 
     /// <summary>
     /// Desc. - A method used to initialise the weapon attributes.
     /// </summary>
     public void Start()
     {
         /*Gun Location*/
         gunLocation = this.gameObject.transform.position;
 
         /*Instantiating Gun Attributes*/
         flash = GameObject.FindGameObjectWithTag("Flash");
         // These find tagged scene objects that act as templates, cloned on every shot.
         guiController = GameObject.FindGameObjectWithTag("GuiController");
         trail = GameObject.FindGameObjectWithTag("Trail");
         isFiring = false;
         // Overrides any inspector value; 42 allows exactly 14 bursts of 3.
         ammo = 42;
     }
 
     /// <summary>
     /// Desc. - A public method used to initialiase the game object that
     /// holds the weapon
     /// </summary>
     public void SetGunHolder(GameObject gunHolder)
     {
         // Must be set before Shoot, because BulletLogic reads the holder.
         this.holder = gunHolder;
     }
 
     /// <summary>
     /// Desc. - A public method the handles the bullet firing logic and 
     /// instiating resources/sound effects. 
     /// </summary>
     public void BulletLogic()
     {
         /*Handling the spread of the bullets fired*/
         float spread;
 
         // The first player's shots stray at most 0.15 units sideways at a depth of 5; any other
         // holder gets 0.1 to 0.35, so they always miss dead centre.
         if (holder.tag.Equals("Player1")) spread = Random.Range(0F, 0.15F);
         else spread = Random.Range(0.1F, 0.35F);
 
         // A random angle around the aim axis turns the spread into a circle offset. A spread of
         // 0.15 tilts the shot by about 1.7 degrees.
         float angle = Random.Range(0F, 2 * Mathf.PI);
 
         Vector3 direction = new Vector3(spread * Mathf.Cos(angle), spread * Mathf.Sin(angle), 5F);
 
         // Negated so the shot travels along the gun's local -Z, the same side the flash and trail
         // spawn on.
         direction = -direction.normalized;
         // Converts the local direction to world space; its length stays 1.
         direction = transform.TransformDirection(direction.normalized);
 
         /*Invokes a sound effect*/
         this.guiController.GetComponent<SoundManager>().playSound(SoundManager.SoundEffects.MachineGun, true);
 
         /*Instantiates the flash effect for when the gun is fired*/
         GameObject g = Instantiate(flash, this.transform.position + -this.transform.forward, Quaternion.identity);
         g.transform.parent = this.gameObject.transform;
         Destroy(g, 0.5F);
 
         /*Instantiates the bullet trail effect, which shows the direction of the fired bullet*/
         GameObject o = Instantiate(trail, this.transform.position + -this.transform.forward, Quaternion.identity);
         LineRenderer lr = o.GetComponent<LineRenderer>();
         lr.SetPosition(0, direction);
         lr.SetPosition(1, direction * 15);
 
         /*Determines the origin of the bullet/gun location (Used to spread the bullets)*/
         Vector3 position = holder.transform.position + holder.transform.forward * 1.2F;
         position.y += 1.75F;
         Ray ray = new Ray(position, direction);
         RaycastHit hit;
 
         /*The hit logic for the bullets*/
         if (Physics.Raycast(ray, out hit))
         {
             if (hit.collider.tag == "Player1" || hit.collider.tag == "Bots")
             {
                 // Runs before the self-hit check, so the holder can be nudged by its own shot.
                 // The hit object needs a CharacterController.
                 hit.transform.GetComponent<CharacterController>().Move(new Vector3(0, 0.25F, 0));
                 if (!hit.collider.gameObject.Equals(holder))
                 {
                     if (hit.transform.gameObject.tag.Equals("Player1"))
                     {
                         // Only the first player's object carries Xbox360ControllerLook.
                         hit.transform.gameObject.GetComponent<Xbox360ControllerLook>().ChangeCamera(holder);
                         Camera[] cameras = hit.transform.gameObject.GetComponentsInChildren<Camera>();
                         if (cameras != null)
                         {
                             foreach (Camera cam in cameras)
                             {
                                 // Cameras move to the shooter before the victim is deactivated;
                                 // otherwise they would be disabled along with it.
                                 cam.transform.parent = holder.transform;
                                 cam.transform.localPosition = new Vector3(0F, 3F, -3F);
                                 cam.transform.localEulerAngles = new Vector3(15F, 0, 0);
                                 cam.GetComponent<GetReticule>().reticule.GetComponent<AimingRecticleScript>().setType(AimingRecticleScript.weaponType.NONE);
                             }
                         }
                     }
                     else
                     {
                         Camera[] cameras = hit.transform.gameObject.GetComponentsInChildren<Camera>();
                         if (cameras != null)
                         {
                             foreach (Camera cam in cameras)
                             {
                                 cam.transform.parent = holder.transform;
                                 cam.transform.localPosition = new Vector3(0F, 3F, -3F);
                                 cam.transform.localEulerAngles = new Vector3(15F, 0, 0);
                                 cam.GetComponent<GetReticule>().reticule.GetComponent<AimingRecticleScript>().setType(AimingRecticleScript.weaponType.NONE);
                             }
                         }
                     }
                     
                     hit.transform.gameObject.SetActive(false);
                     // The ragdoll copies the victim's pose, is pushed along the shot direction
                     // and lasts 2 seconds.
                     GameObject rag = Instantiate(ragDoll, hit.collider.transform.position, hit.collider.transform.rotation);
                     rag.SetActive(true);
                     rag.GetComponent<RagdollFlop>().FlopRagDoll(direction);
                     Destroy(rag, 2);
 
                     GameObject theGround = GameObject.FindGameObjectWithTag("Ground");
                     // Kills are only counted when the first player is the shooter.
                     if (holder.tag == "Player1")
                     {
                         holder.GetComponent<Xbox360ControllerLook>().UpdateKillCount();
                     }
                     // Needs an object tagged Ground that has a PlayerManager.
                     theGround.GetComponent<MultiplayerBasicExample.PlayerManager>().UpdateAlivePlayers();
                 }
             }
             // The impact's up axis follows the surface normal. It spawns on any hit, including
             // the holder.
             Quaternion impactRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
             Object bulletImp = Instantiate(bulletImpact, hit.point, impactRotation);
             Destroy(bulletImp, 10.0f);
         }
         // The trail is removed after 0.15 s, on a hit or a miss.
         Destroy(lr, 0.15F);
         Destroy(o, 0.15F);
     }
 
     /// <summary>
     /// Desc. - A public method used to invoke the bullet logic of the bullet firing
     /// </summary>
     public void Shoot()
     {
         // A burst fires at 0, 0.15 and 0.25 s and locks firing until 0.75 s. The methods are
         // invoked by string name, so renaming them breaks this.
         if (!isFiring && ammo > 0)
         {
             isFiring = true;
             Invoke("BulletLogic", 0F);
             Invoke("BulletLogic", 0.15F);
             Invoke("BulletLogic", 0.25F);
             Invoke("ChangeFiring", 0.75F);
             // All three rounds are deducted up front.
             ammo = ammo - 3;
         }
     }
 
     /// <summary>
     /// Desc. - A simple method to check if the gun can be fired or not.
     /// </summary>
     public void ChangeFiring()
     {
         isFiring = false;
     }
 
     /// <summary>
     /// Desc. - A method to retrieve the ammo count of the gun
     /// </summary>
     public int GetAmmo()
     {
         return this.ammo;
     }
 
     /// <summary>
     /// Desc. - A method that updates the gun location at every frame.
     /// </summary>
     public void Update()
     {
         gunLocation = this.gameObject.transform.position;
     }
 }
