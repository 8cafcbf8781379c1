using UnityEngine;
 
 /// <summary>
 /// Desc. - A interface used to implement all the methods necessary for the 
 /// weapon shoot functionality
 /// </summary>
 public interface IGunShoot
 {
     void SetGunHolder(GameObject gunHolder);
     /// <summary>
     /// Listing Start and Update forces implementers to make these callbacks public.
     /// </summary>
     void Start();
     void BulletLogic();
     void Shoot();
     void ChangeFiring();
     void Update();
     int GetAmmo();
 }
